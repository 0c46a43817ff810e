/*
 * Holds an ordered list of graph filters and runs them as a chain, with each enabled filter taking
 * the previous output as its input. Run walks the inclusive index range begin..end and skips
 * disabled filters. When a file name template is set, it saves each step's input or output image.
 * It returns the last output. Intermediate images are disposed once the next step replaces them,
 * but the image the caller passed in is never disposed.
 */
using System;
using System.Collections.Generic;
using MiraTo.Imaging.Filter;

namespace MiraTo.Imaging.GraphFilter
{
    /// <summary>
    /// 画像処理フィルタを表わすグラフクラス。
    /// 複数の画像処理をパラメーターを設定したグラフにした物を処理するのに使用する。
    /// </summary>
    public class VsFilterGraph : IDisposable
    {
        string srcFileNameTemplate;
        string resultFileNameTemplate;

        List<IVsGraphFilter> filters = new List<IVsGraphFilter>();

        public VsFilterGraph()
        {

        }

        #region IDisposable メンバ

        public void Dispose()
        {

        }

        #endregion

        public IVsGraphFilter this[int index]
        {
            get { return filters[index]; }
        }

        public int Count
        {
            get{ return filters.Count; }
        }

        public string SrcFileNameTemplate
        {
            set { srcFileNameTemplate = value; }
        }
        public string ResultFileNameTemplate
        {
            set { resultFileNameTemplate = value; }
        }

        public void Add(IVsGraphFilter f)
        {
            filters.Add(f);
        }

        public void Delete(int index)
        {
            filters.RemoveAt(index);
        }

        public IVsiImage Run(IVsiImage image, IRoi roi)
        {
            // With an empty list, end is -1, so the loop never runs and null is returned; null
            // also comes back when every filter is disabled.
            return Run(image, roi, 0, filters.Count - 1);
        }

        public IVsiImage Run(IVsiImage image, IRoi roi, int begin, int end)
        {
            IVsiImage src = image;
            IVsiImage outImage = null;
            try
            {
                Persister.VsiImagePersister p = new Persister.VsiImagePersister();

                //全てのフィルタを処理して出力画像を出力する。
                for (int i = begin; i <= end; i++)
                {
                    // An index outside the list throws ArgumentOutOfRangeException, which reaches
                    // the catch block below.
                    IVsGraphFilter f = filters[i];
                    if (f.Enable)
                    {
                        outImage = f.Do(src, roi);

                        if (!string.IsNullOrEmpty(srcFileNameTemplate))
                        {
                            // Templates are composite format strings that receive the filter
                            // index, so "src_{0}.bmp" becomes "src_2.bmp" for index 2; disabled
                            // filters leave gaps in the numbering.
                            string fname = System.String.Format(srcFileNameTemplate, i);
                            p.SaveByExt(fname, src);
                        }

                        if (!string.IsNullOrEmpty(resultFileNameTemplate))
                        {
                            string fname = System.String.Format(resultFileNameTemplate, i);
                            p.SaveByExt(fname, outImage);
                        }

                        // The previous input is disposed only when it was an intermediate output,
                        // never the caller's original image.
                        if (src != image) src.Dispose();
                        src = outImage;
                    }
                }
            }
            catch (Exception e)
            {
                if (src != image) src.Dispose();
                throw e;
            }
            return outImage;
        }
    }
}
