/*
 * Keeps an ordered list of 3D models whose order is also the drawing order: Render walks it from
 * index 0 upward and draws each enabled model. Add appends and raises Added. Insert and Remove
 * change the list without raising an event. BringToFront and SendToBack move a model that is
 * already present to index 0 or to the end. Clear empties the list and first disposes the models
 * when asked.
 */
using System;
using System.Collections;
using MiraTo.D3Viewer.Core.D3Model;
using MiraTo.D3Viewer.Core.Logging;

namespace MiraTo.D3Viewer.Core
{
    public class D3ModelManager : ID3ModelManager
    {
        private ArrayList m_models;

        public D3ModelManager()
        {
            m_models = new ArrayList();
        }

        public virtual event EventHandler Added;

        protected virtual void raise_Added(object sender, EventArgs e)
        {
            // Copied first so that a handler removed after the null test cannot leave the call to
            // run on null.
            EventHandler handler = Added;
            if (handler != null)
            {
                handler.Invoke(sender, e);
            }
        }

        public virtual int ModelCount => m_models.Count;

        public virtual void Add(ID3Model model)
        {
            m_models.Add(model);
            this.raise_Added(this, EventArgs.Empty);
        }

        public virtual void Insert(int index, ID3Model model)
        {
            m_models.Insert(index, model);
        }

        public virtual void Remove(ID3Model model)
        {
            m_models.Remove(model);
        }

        public virtual void BringToFront(ID3Model model)
        {
            // Remove drops only the first match, so with [A, B, C], BringToFront(C) gives [C, A,
            // B].
            if (m_models.Contains(model))
            {
                m_models.Remove(model);
                m_models.Insert(0, model);
            }
        }

        public virtual void SendToBack(ID3Model model)
        {
            if (m_models.Contains(model))
            {
                m_models.Remove(model);
                m_models.Add(model);
            }
        }

        public virtual ID3Model GetAt(int index)
        {
            // An index equal to or past the count gives null.
            if (index < m_models.Count)
            {
                return (ID3Model)m_models[index];
            }
            return null;
        }

        internal void Clear(bool dispose)
        {
            if (dispose)
            {
                int i;
                for (i = 0; i < m_models.Count; ++i)
                {
                    // Null entries are skipped by the null-conditional call.
                    IDisposable model = (ID3Model)m_models[i];
                    model?.Dispose();
                }
            }
            m_models.Clear();
        }

        internal unsafe void Render()
        {
            ID3Model model;
            int k;
            k = 0;
            while (k < m_models.Count)
            {
                model = (ID3Model)m_models[k];
                if (model.Enabled)
                {
                    try
                    {
                        // If a model throws, the exception is logged when a logger exists and the
                        // loop moves on to the next model.
                        model.Render();
                    }
                    catch (Exception e)
                    {
                        if (D3ViewerLogger.Logger != null)
                        {
                            D3ViewerLogger.Logger.WriteExceptionInfo(e);
                        }
                    }
                }
                k = k + 1;
            }
            return;
        }

    }
}
