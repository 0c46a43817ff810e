/*
 * Base for a grid of vertices laid over the model. The constructor lets a subclass fill two maps,
 * from model x and y coordinates to grid column and row indices, plus a row-major vertex list.
 * GetVertex reads that list directly. GetInterpolatedVertex turns a model point into a 3D point,
 * for which it needs a height. If both coordinates are keys in the maps, the height comes from a
 * plane through three corners of the grid cell. Otherwise it is read from the data. The point is
 * then converted with the OpenGL ModelToD3. Subclasses supply Width, Height, GetModelPoint and
 * Initialize.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using MiraTo.D2Model.Roi;

namespace MiraTo.D3Viewer.Core
{
    internal abstract class ShapeVerticesBase : IDisposable
    {
        D3ViewerData m_data;
        D3ViewOpenGL m_openGL;

        Dictionary<int, int> m_xIndices;
        Dictionary<int, int> m_yIndices;
        List<Point3F> m_vertices;

        protected ShapeVerticesBase(D3ViewerData data, D3ViewOpenGL openGL)
        {
            this.m_data = data;
            this.m_openGL = openGL;
            this.m_xIndices = new Dictionary<int, int>();
            this.m_yIndices = new Dictionary<int, int>();
            List<Point3F> point3Fs = new List<Point3F>();
            this.m_vertices = point3Fs;
            // Initialize is a virtual call made from the base constructor. It runs after derived
            // field initializers but before the derived constructor body, so an override can rely
            // only on those initializers and on the data and OpenGL accessors, which are already
            // set.
            this.Initialize(this.m_xIndices, this.m_yIndices, point3Fs);
        }

        /// <summary>
        /// Leaves every field null, so the vertex and height lookups can't be used on an instance
        /// built this way.
        /// </summary>
        protected ShapeVerticesBase()
        {
        }

        public abstract int Width
        {
            get;
        }

        public abstract int Height
        {
            get;
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.m_data = null;
                this.m_openGL = null;

                if (this.m_xIndices != null)
                {
                    this.m_xIndices.Clear();
                    this.m_xIndices = null;
                }

                if (this.m_yIndices != null)
                {
                    this.m_yIndices.Clear();
                    this.m_yIndices = null;
                }

                if (this.m_vertices != null)
                {
                    this.m_vertices.Clear();
                    this.m_vertices = null;
                }
            }
        }

        public abstract Point GetModelPoint(int xIndex, int yIndex);

        public Point3F GetVertex(int xIndex, int yIndex)
        {
            // Row-major index: with Width 10, (3, 2) gives 10 × 2 + 3 = 23. Indices outside the
            // list make the List indexer throw.
            int num = this.Width * yIndex + xIndex;
            return this.m_vertices[num];
        }
        #region HeightMap

        public Point3D GetInterpolatedVertex(int x, int y)
        {
            int height;

            if (m_xIndices.ContainsKey(x) && m_yIndices.ContainsKey(y))
            {
                int xIndex = m_xIndices[x];
                int yIndex = m_yIndices[y];
                Point modelPoint00 = GetModelPoint(xIndex, yIndex);

                Point modelPointXY;
                // At the last column or row the neighbour is taken along the remaining axis. At
                // the last corner XY equals 00, which makes all three plane points coincide, so t
                // is 0 and the height is read directly.
                if (this.Width == xIndex + 1 && this.Height == yIndex + 1)
                {
                    modelPointXY = modelPoint00;
                }
                else if (this.Width == xIndex + 1)
                {
                    modelPointXY = GetModelPoint(xIndex, yIndex + 1);
                }
                else if (this.Height == yIndex + 1)
                {
                    modelPointXY = GetModelPoint(xIndex + 1, yIndex);
                }
                else
                {
                    modelPointXY = GetModelPoint(xIndex + 1, yIndex + 1);
                }

                double basisX, basisY;
                double biasX, biasY;
                double axisX, axisY;

                // The corner nearer to (x, y) becomes the basis, and an equal distance picks XY.
                // The axis point differs from the basis only in X and the bias point only in Y,
                // which makes y_d_axis and x_d_bias zero and t equal to x_d_axis × y_d_base.
                if (Math.Sqrt(Math.Pow(x - modelPoint00.X, 2) + Math.Pow(y - modelPoint00.Y, 2))
                    < Math.Sqrt(Math.Pow(x - modelPointXY.X, 2) + Math.Pow(y - modelPointXY.Y, 2)))
                {
                    basisX = modelPoint00.X;
                    basisY = modelPoint00.Y;

                    axisX = modelPointXY.X;
                    axisY = modelPoint00.Y;

                    biasX = modelPoint00.X;
                    biasY = modelPointXY.Y;
                }
                else
                {
                    basisX = modelPointXY.X;
                    basisY = modelPointXY.Y;

                    axisX = modelPoint00.X;
                    axisY = modelPointXY.Y;

                    biasX = modelPointXY.X;
                    biasY = modelPoint00.Y;
                }

                double basisZ = m_data.GetHeight((int)basisX, (int)basisY);
                double axisZ = m_data.GetHeight((int)axisX, (int)axisY);
                double biasZ = m_data.GetHeight((int)biasX, (int)biasY);

                double y_d_base = biasY - basisY;
                double x_d_axis = axisX - basisX;
                double y_d_axis = axisY - basisY;
                double x_d_bias = biasX - basisX;

                // t is the cross product of basis→axis and basis→bias, so it is zero when the
                // three points are collinear or coincide.
                double t = x_d_axis * y_d_base - x_d_bias * y_d_axis;
                if (t != 0)
                {
                    double d = biasZ - basisZ;
                    double n = axisZ - basisZ;
                    // Evaluates the plane through the three heights. Example: basis (0,0) z 10,
                    // axis (4,0) z 18, bias (0,4) z 14 and point (1,2) give n 8, d 4, t 16,
                    // numerator −64, so the height is 10 + 4 = 14. The cast truncates toward zero.
                    height = (int)(basisZ - ((n * x_d_bias - d * x_d_axis) * (y - basisY) + (d * y_d_axis - n * y_d_base) * (x - basisX)) / t);
                }
                else
                {
                    height = m_data.GetHeight(x, y);
                }
            }
            else
            {
                height = m_data.GetHeight(x, y);
            }

            Point3 point3 = new Point3(x, y, height);
            Point3D point = m_openGL.ModelToD3(point3);
            Point3D point3D = new Point3D(point.X, point.Y, point.Z);

            return point3D;
        }

        #endregion
        /// <summary>
        /// GetVertex expects the list in row-major order with Width entries per row, and the index
        /// maps must agree with GetModelPoint's grid.
        /// </summary>
        protected abstract void Initialize(Dictionary<int, int> xIndices, Dictionary<int, int> yIndices, List<Point3F> vertices);
        #region IDisposable メンバ

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion

        /// <summary>
        /// Returns null after Dispose.
        /// </summary>
        protected D3ViewerData D3ViewerData
        {
            get
            {
                return this.m_data;
            }
        }

        protected D3ViewOpenGL OpenGL
        {
            get
            {
                return this.m_openGL;
            }
        }
    }
}
