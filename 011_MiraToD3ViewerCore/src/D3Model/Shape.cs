/*
 * Builds the vertex buffers that draw the grid surface as triangles and the grid as lines, reading
 * model points, 3D vertices and normals from the ShapeVerticesBase grid in Vertices. The polygon
 * buffer holds six slots per grid cell, two triangles of three corners each. Each grid vertex is
 * written into every slot where it is a corner, in separate passes for interior vertices, the four
 * edges and the four corners. The line buffer holds the x-direction rows first and then the
 * y-direction columns. Once a row or column count reaches 200, Parallel.For workers fill the
 * interior rows or the lines, each computing its own start slot, between the matching Begin and
 * End MultiTh calls.
 */
using System;
using System.Drawing;
using MiraTo.D2Model;
using MiraTo.D2Model.Roi;

namespace MiraTo.D3Viewer.Core.D3Model
{
    /// <summary>
    /// グリッドと対象物の頂点を管理します。
    /// </summary>
    internal class Shape : ShapeBase
    {
        #region Fields

        /// <summary>
        /// CreatePolygonVertexBuffer() でモデルの正規化を求めるために使用するワーク テーブルを表します。
        /// </summary>
        private Point3F[,] m_normalsForCreatePolygon;

        #endregion

        #region Constractor

        /// <summary>
        /// Shape クラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="openGL">3D 表示コントロールを表すオブジェクトです。</param>
        /// <param name="data">3D 表示データを表すオブジェクトです。</param>
        public Shape(D3ViewOpenGL openGL, D3ViewerData data)
            : base(openGL, data)
        {
        }

        #endregion

        #region Creating, Initializing Buffer

        /// <summary>
        /// ポリゴンを表す頂点バッファを作成します。
        /// </summary>
        protected override void CreatePolygonVertexBuffer()
        {
            #region 作業用変数

            System.Drawing.Point point;                      //  保存場所の参照位置
            System.Drawing.Point pointDiagonal;              //  保存場所の対角位置
            Point3F vertex;                                  //  保存場所の参照位置の頂点
            Point3F vertexDiagonal;                          //  保存場所の対角位置の頂点
            Point3F normal;                                  //  保存場所の参照位置の法線ベクトル
            Point3F normalDiagonal;                          //  保存場所の対角位置の法線ベクトル

            #endregion

            int xmax, ymax;
            int xx, yy;
            int vertexIndex;
            int idx;
            int shapeHeight;
            int[] workIndices;
            int count;
            ShapeVerticesBase vert = this.Vertices;
            // Per-vertex normals indexed [x, y], the same order used for GetModelPoint and
            // GetVertex.
            Point3F[,] normals = CreateNormalLineTable();

            shapeHeight = vert.Height - 1;

            // Triangle count: two per cell over (Height − 1) × (Width − 1) cells, written as
            // (Height − 1) × (2 × Width − 2); a 3 × 3 grid gives 2 × 4 = 8 triangles, that is 24
            // slots.
            count = (shapeHeight) * ((vert.Width) * 2 - 2);
            this.InitializePolygonBuffer(count);

            // xmax and ymax are the last vertex indices, so there are xmax × ymax cells; cell (cx,
            // cy) owns slots 6 × (cy × xmax + cx) to +5, where slot 0 is vertex (cx, cy), slots 1
            // and 5 are (cx, cy + 1), slots 2 and 4 are (cx + 1, cy) and slot 3 is (cx + 1, cy +
            // 1), giving triangles 0-1-2 and 3-4-5.
            ymax = vert.Height - 1;
            xmax = vert.Width - 1;

            // Only the interior rows 1 to ymax − 1 are split between the two paths, and both fill
            // the same slots; rows 0 and ymax and the corners are always done afterwards on this
            // thread. The parallel path starts at ymax 200, which is a Height of 201.
            if (ymax >= 200)
            {
                // Parallel.For hands the worker only the row index, so the normal table is passed
                // through this field and cleared again once the loop has returned.
                this.m_normalsForCreatePolygon = normals;
                this.BeginMultiThAddTriangleVertex();

                // The upper bound is exclusive, so workers run rows 1 to ymax − 1; each slot is
                // one corner of one cell, so no two vertices write the same slot, whatever row
                // they are in.
                System.Threading.Tasks.Parallel.For(1, ymax, this.CreatePolygonVertexBufferInnerLoopY);

                // 6 × (xmax − 1) × (ymax − 1): the number of slots the workers wrote, six per
                // interior vertex.
                this.EndMultiThAddTriangleVertex(((xmax) * 6 - 6) * ((ymax) - 1));
                this.m_normalsForCreatePolygon = null;
            }
            else
            {
                yy = 1;

                if (1 < ymax)
                {
                    int rowStep = xmax * 6;
                    // 7 is slot 1 of cell (1, yy − 1) for yy = 1, the first of vertex (1, yy)'s
                    // slots in the cell row above it; each later vertex row adds xmax × 6, one row
                    // of cells.
                    int rowIndex = 7;

                    do
                    {
                        xx = 1;

                        if (1 < xmax)
                        {
                            idx = rowIndex;
                            int rowWork = xmax * 6;

                            do
                            {
                                point = vert.GetModelPoint(xx, yy);                      //  保存場所の参照位置をポイント構造体の変数に代入します。
                                vertex = vert.GetVertex(xx, yy);                         //  保存場所の参照位置の頂点をノードクラスの変数に代入します。
                                normal = normals[xx, yy];                                //  保存場所の参照位置の法線ベクトルをベクトル構造体の変数に代入します。

                                // The six slots of an interior vertex (xx, yy) are slot 3 of cell
                                // (xx − 1, yy − 1), slots 1 and 5 of cell (xx, yy − 1), slots 2
                                // and 4 of cell (xx − 1, yy) and slot 0 of cell (xx, yy); for
                                // vertex (1, 1) with xmax 2 these are 3, 7, 11, 14, 16 and 18.
                                workIndices = new int[6];
                                workIndices[0] = idx - 4;
                                workIndices[1] = idx;
                                workIndices[2] = idx + 4;
                                workIndices[3] = rowWork - 5 + idx;
                                workIndices[4] = rowWork - 3 + idx;
                                workIndices[5] = rowWork - 1 + idx;

                                this.AddTriangleVertex(workIndices, point, vertex, normal);

                                xx = xx + 1;
                                // Moving one vertex to the right moves every one of its slots by
                                // one cell, which is six slots.
                                idx = idx + 6;
                            }
                            while (xx < xmax);
                        }

                        yy = yy + 1;
                        rowIndex = rowIndex + rowStep;
                    } while (yy < ymax);
                }
            }

            // Top edge, row 0 without its corners: each vertex is slots 2 and 4 of the cell to its
            // left and slot 0 of the cell to its right, so vertex (1, 0) gets slots 2, 4 and 6.
            xx = 1;

            if (1 < xmax)
            {
                vertexIndex = 4;

                do
                {
                    point = vert.GetModelPoint(xx, 0);                            //  保存場所の参照位置をポイント構造体の変数に代入します。
                    vertex = vert.GetVertex(xx, 0);                               //  保存場所の参照位置の頂点をノードクラスの変数に代入します。
                    normal = normals[xx, 0];                                      //  保存場所の参照位置の法線ベクトルをベクトル構造体の変数に代入します。

                    workIndices = new int[3];
                    workIndices[0] = vertexIndex - 2;
                    workIndices[1] = vertexIndex;
                    workIndices[2] = vertexIndex + 2;

                    this.AddTriangleVertex(workIndices, point, vertex, normal);

                    xx = xx + 1;
                    vertexIndex = vertexIndex + 6;
                }
                while (xx < xmax);
            }


            xx = 1;

            if (1 < xmax)
            {
                // Bottom edge, row ymax: start at slot 1 of cell (1, ymax − 1); each vertex is
                // slot 3 of the cell to its left and slots 1 and 5 of the cell to its right.
                vertexIndex = ((ymax - 1) * xmax * 6 + 7);

                do
                {
                    point = vert.GetModelPoint(xx, ymax);                          //  保存場所の参照位置をポイント構造体の変数に代入します。
                    vertex = vert.GetVertex(xx, ymax);                             //  保存場所の参照位置の頂点をノードクラスの変数に代入します。
                    normal = normals[xx, ymax];                                    //  保存場所の参照位置の法線ベクトルをベクトル構造体の変数に代入します。

                    workIndices = new int[3];
                    workIndices[0] = vertexIndex - 4;
                    workIndices[1] = vertexIndex;
                    workIndices[2] = vertexIndex + 4;

                    this.AddTriangleVertex(workIndices, point, vertex, normal);

                    xx = xx + 1;
                    vertexIndex = vertexIndex + 6;
                } while (xx < xmax);
            }

            yy = 1;

            if (1 < ymax)
            {
                // Left edge, column 0: vertex (0, yy) is slots 1 and 5 of cell (0, yy − 1) and
                // slot 0 of cell (0, yy), so work and idx both advance by one row of cells, 6 ×
                // xmax; for yy 1 the slots are 1, 5 and 6 × xmax.
                vertexIndex = xmax * 6;
                idx = vertexIndex;
                int work = 1 + 4;

                do
                {
                    point = vert.GetModelPoint(0, yy);                         //  保存場所の参照位置をポイント構造体の変数に代入します。
                    vertex = vert.GetVertex(0, yy);                            //  保存場所の参照位置の頂点をノードクラスの変数に代入します。
                    normal = normals[0, yy];                                   //  保存場所の参照位置の法線ベクトルをベクトル構造体の変数に代入します。

                    workIndices = new int[3];
                    workIndices[0] = work - 4;
                    workIndices[1] = work;
                    workIndices[2] = idx;

                    this.AddTriangleVertex(workIndices, point, vertex, normal);

                    yy = yy + 1;
                    work = work + vertexIndex;
                    idx = idx + vertexIndex;
                }
                while (yy < ymax);
            }

            yy = 1;

            if (1 < ymax)
            {
                vertexIndex = xmax * 6;
                // Right edge, column xmax: vertex (xmax, yy) is slot 3 of cell (xmax − 1, yy − 1)
                // and slots 2 and 4 of cell (xmax − 1, yy); with xmax 2 and yy 1 that gives 9, 20
                // and 22.
                idx = xmax * 12 - 2;
                int workB = vertexIndex - 3;

                do
                {
                    point = vert.GetModelPoint(xmax, yy);                           //  保存場所の参照位置をポイント構造体の変数に代入します。
                    vertex = vert.GetVertex(xmax, yy);                              //  保存場所の参照位置の頂点をノードクラスの変数に代入します。
                    normal = normals[xmax, yy];                                     //  保存場所の参照位置の法線ベクトルをベクトル構造体の変数に代入します。

                    workIndices = new int[3];
                    workIndices[0] = workB;
                    workIndices[1] = idx - 1 - 1;
                    workIndices[2] = idx - 1 + 1;

                    this.AddTriangleVertex(workIndices, point, vertex, normal);

                    yy = yy + 1;
                    workB = workB + vertexIndex;
                    idx = idx + vertexIndex;
                }
                while (yy < ymax);
            }

            // Each of the four corners belongs to one cell only; (0, 0) is just slot 0 of cell (0,
            // 0).
            point = vert.GetModelPoint(0, 0);                                           //  保存場所の参照位置をポイント構造体の変数に代入します。
            vertex = vert.GetVertex(0, 0);                                              //  保存場所の参照位置の頂点をノードクラスの変数に代入します。
            normal = normals[0, 0];                                                     //  保存場所の参照位置の法線ベクトルをベクトル構造体の変数に代入します。
            workIndices = new int[1];
            workIndices[0] = 0;

            this.AddTriangleVertex(workIndices, point, vertex, normal);


            pointDiagonal = vert.GetModelPoint(xmax, ymax);                             //  保存場所の対角位置をポイント構造体の変数に代入します。
            vertexDiagonal = vert.GetVertex(xmax, ymax);                                //  保存場所の対角位置の頂点をノードクラスの変数に代入します。
            normalDiagonal = normals[xmax, ymax];                                       //  保存場所の参照位置の法線ベクトルをベクトル構造体の変数に代入します。
            workIndices = new int[1];
            // idx is the number of cells before the last row of cells, (ymax − 1) × xmax, so (idx
            // + xmax) × 6 − 3 is slot 3 of the last cell; with xmax 2 and ymax 2 that is 21.
            idx = (ymax - 1) * (xmax);                                                  //  インデックスを求めます。
            workIndices[0] = (idx + xmax) * 6 - 3;

            this.AddTriangleVertex(workIndices, pointDiagonal, vertexDiagonal, normalDiagonal);


            point = vert.GetModelPoint(0, ymax);                                        //  保存場所の参照位置をポイント構造体の変数に代入します。
            vertex = vert.GetVertex(0, ymax);                                           //  保存場所の参照位置の頂点をノードクラスの変数に代入します。
            normal = normals[0, ymax];                                                  //  保存場所の参照位置の法線ベクトルをベクトル構造体の変数に代入します。
            workIndices = new int[2];
            // Reuses idx from the previous corner: 6 × idx is the base of cell (0, ymax − 1), and
            // (0, ymax) is that cell's slots 1 and 5, which are 13 and 17 when xmax and ymax are
            // 2.
            int work_yIdx = (idx) * 2;
            workIndices[0] = work_yIdx * 3 + 1;
            workIndices[1] = work_yIdx * 3 + 5;

            this.AddTriangleVertex(workIndices, point, vertex, normal);


            pointDiagonal = vert.GetModelPoint(xmax, 0);                                //  保存場所の対角位置をポイント構造体の変数に代入します。
            vertexDiagonal = vert.GetVertex(xmax, 0);                                   //  保存場所の対角位置の頂点をノードクラスの変数に代入します。
            normalDiagonal = normals[xmax, 0];                                          //  保存場所の対角位置の法線ベクトルをベクトル構造体の変数に代入します。
            workIndices = new int[2];
            // (xmax, 0) is slots 2 and 4 of cell (xmax − 1, 0), that is 6 × xmax − 4 and 6 × xmax
            // − 2, so 8 and 10 with xmax 2.
            int work_xIdx = xmax * 2;
            workIndices[0] = work_xIdx * 3 - 4;
            workIndices[1] = work_xIdx * 3 - 2;

            this.AddTriangleVertex(workIndices, pointDiagonal, vertexDiagonal, normalDiagonal);
        }

        /// <summary>
        /// ポリゴンを表す頂点バッファを作成します。内部ループ Y の処理を行います。
        /// </summary>
        /// <param name="j">処理最初の y インデックスです。</param>
        private void CreatePolygonVertexBufferInnerLoopY(int j)
        {
            #region 作業用変数

            System.Drawing.Point point;                      //  保存場所の参照位置
            Point3F vertex;                                  //  保存場所の参照位置の頂点
            Point3F normal;                                  //  保存場所の参照位置の法線ベクトル

            #endregion

            int count;
            int vertexIndex;
            int workB, work;
            int thWidth;

            // Reads the table that CreatePolygonVertexBuffer stores in this field only for the
            // length of its Parallel.For call.
            Point3F[,] normals = this.m_normalsForCreatePolygon;                 // 法線テーブルの取得

            count = 6;
            ShapeVerticesBase vert = this.Vertices;
            // thWidth holds the same value as xmax in the caller.
            thWidth = vert.Width - 1;

            // Same start as the sequential path: slot 1 of cell (1, j − 1), which is 7 for j 1.
            vertexIndex = (j - 1) * (thWidth) * (count) + 7;
            // j − (j − 1) is always 1, so work is one row of cells, 6 × thWidth.
            work = (j - (j - 1)) * (thWidth) * (count);
            // Adding workB to vertexIndex gives slot 2 of cell (xx − 1, j); +2 and +4 give slots 4
            // of that cell and 0 of the next cell.
            workB = work - 1 - 4;
            int[] workIndices;

            int xx = 1;
            if (1 < thWidth)
            {
                do
                {
                    point = vert.GetModelPoint(xx, j);                          //  保存場所の参照位置をポイント構造体の変数に代入します。
                    vertex = vert.GetVertex(xx, j);                             //  保存場所の参照位置の頂点をノードクラスの変数に代入します。
                    normal = normals[xx, j];                                    //  保存場所の参照位置の法線ベクトルをベクトル構造体の変数に代入します。

                    // Writes the same six slots as the sequential loop for the same vertex.
                    workIndices = new int[6];
                    workIndices[0] = vertexIndex - 4;
                    workIndices[1] = vertexIndex;
                    workIndices[2] = vertexIndex + 4;
                    workIndices[3] = workB + vertexIndex;
                    workIndices[4] = workB + 2 + vertexIndex;
                    workIndices[5] = workB + 4 + vertexIndex;

                    this.AddTriangleVertex(workIndices, point, vertex, normal);

                    xx = xx + 1;
                    vertexIndex = vertexIndex + 6;
                }
                while (xx < thWidth);
            }
        }

        /// <summary>
        /// 線を表す頂点バッファを作成します。
        /// </summary>
        protected override void CreateLineVertexBuffer()
        {
            // With neither wireframe direction visible the method returns without touching the
            // line buffer, not even calling InitializeLineBuffer.
            if (this.D3ViewerData.ApplicationData.WireframeData.XVisible
                || this.D3ViewerData.ApplicationData.WireframeData.YVisible)
            {
                #region 作業用変数

                Point point;                                     //  保存場所の参照位置

                #endregion

                int count;
                ShapeVerticesBase vert = this.Vertices;

                count = 0;

                // Segment count for the allocation: Width − 1 per row over Height rows for
                // x-lines, and Width × (Height − 1) for y-lines; a 4 × 3 grid with both visible
                // gives 9 + 8 = 17.
                if (this.D3ViewerData.ApplicationData.WireframeData.XVisible)
                {
                    int work_ = vert.Width - 1;
                    count = vert.Height * work_;
                }

                if (this.D3ViewerData.ApplicationData.WireframeData.YVisible)
                {
                    int work__ = vert.Height - 1;
                    count = count + vert.Width * work__;
                }

                this.InitializeLineBuffer(count);

                int ii;
                // ii is the running slot index shared by both passes, so the y-line slots follow
                // straight after the x-line slots.
                ii = 0;

                if (this.D3ViewerData.ApplicationData.WireframeData.XVisible)
                {
                    //  x 軸の格子線を求めるためのデータの作成

                    int yy;
                    int xx;
                    int[] newIndex;


                    // Rows go to Parallel.For once there are 200 of them; each worker computes its
                    // start slot from its row number alone.
                    if (vert.Height >= 200)
                    {
                        this.BeginMultiThAddLineVertex();
                        System.Threading.Tasks.Parallel.For(0, vert.Height, this.CreateLineVertexBufferXLoopY);

                        int work = vert.Width - 2;
                        // Each row fills 2 × (Width − 2) slots, so ii is set to the total the
                        // workers filled, and the y-line pass starts after it, as it does on the
                        // sequential path.
                        ii = vert.Height * work * 2;
                        this.EndMultiThAddLineVertex(ii);
                    }
                    else
                    {
                        // One two-element index array is reused for every interior point of every
                        // row, its contents replaced before each call.
                        newIndex = new int[2];
                        yy = 0;

                        if (0 < vert.Height)
                        {
                            do
                            {
                                // Each row puts point 0 in one slot, then points 1 to Width − 3 in
                                // two consecutive slots each, one ending a segment and one
                                // starting the next, then point Width − 2 in one slot; with Width
                                // 5 the slots are p0, p1, p1, p2, p2, p3, six in all.
                                point = vert.GetModelPoint(0, yy);                         //  MP 保存場所の参照位置をポイント構造体の変数に代入します。
                                int[] workIdx = new int[1];
                                workIdx[0] = ii;
                                ii = ii + 1;
                                this.AddLineVertex(workIdx, point);

                                xx = 1;
                                // With Width 3 or less this loop is skipped and only the two
                                // single slots are written for the row.
                                if (1 < (vert.Width - 2))
                                {
                                    do
                                    {
                                        point = vert.GetModelPoint(xx, yy);                        //  MP 保存場所の参照位置をポイント構造体の変数に代入します。
                                        newIndex[0] = ii;
                                        ii = ii + 1;
                                        newIndex[1] = ii;
                                        ii = ii + 1;
                                        this.AddLineVertex(newIndex, point);

                                        xx = xx + 1;
                                    }
                                    while (xx < (vert.Width - 2));
                                }

                                point = vert.GetModelPoint(vert.Width - 2, yy);                    // MP 保存場所の参照位置をポイント構造体の変数に代入します。
                                int[] workIdx2 = new int[1];
                                workIdx2[0] = ii;
                                ii = ii + 1;
                                this.AddLineVertex(workIdx2, point);

                                yy = yy + 1;
                            }
                            while (yy < vert.Height);
                        }
                    }
                }

                if (this.D3ViewerData.ApplicationData.WireframeData.YVisible)
                {
                    //  y 軸の格子線を求めるためのデータの作成

                    int xx;
                    int yy;
                    int[] newIndex;

                    // Columns go to Parallel.For once there are 200 of them; the worker offsets
                    // its start by the x-line slots when those are visible.
                    if (vert.Width >= 200)
                    {
                        this.BeginMultiThAddLineVertex();
                        System.Threading.Tasks.Parallel.For(0, vert.Width, this.CreateLineVertexBufferYLoopX);

                        int work = vert.Height - 2;
                        // Each column fills 2 × (Height − 2) slots; ii is not advanced here
                        // because no pass follows.
                        this.EndMultiThAddLineVertex(vert.Width * work * 2);
                    }
                    else
                    {
                        newIndex = new int[2];
                        xx = 0;

                        if (0 < vert.Width)
                        {
                            do
                            {

                                // Same layout as the x-lines but down a column: point (xx, 0)
                                // once, points 1 to Height − 3 twice each, then point Height − 2
                                // once.
                                point = vert.GetModelPoint(xx, 0);                         //  MP 保存場所の参照位置をポイント構造体の変数に代入します。
                                int[] workIdx = new int[1];
                                workIdx[0] = ii;
                                ii = ii + 1;
                                this.AddLineVertex(workIdx, point);

                                yy = 1;
                                if (1 < (vert.Height - 2))
                                {
                                    do
                                    {
                                        point = vert.GetModelPoint(xx, yy);                        //  MP 保存場所の参照位置をポイント構造体の変数に代入します。
                                        newIndex[0] = ii;
                                        ii = ii + 1;
                                        newIndex[1] = ii;
                                        ii = ii + 1;
                                        this.AddLineVertex(newIndex, point);

                                        yy = yy + 1;
                                    }
                                    while (yy < (vert.Height - 2));
                                }

                                point = vert.GetModelPoint(xx, vert.Height - 2);                    // MP 保存場所の参照位置をポイント構造体の変数に代入します。
                                int[] workIdx2 = new int[1];
                                workIdx2[0] = ii;
                                ii = ii + 1;
                                this.AddLineVertex(workIdx2, point);

                                xx = xx + 1;
                            }
                            while (xx < vert.Width);
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Parallel worker for x-line row j; it writes the same 2 × (Width − 2) slots the
        /// sequential loop gives that row, starting at j times that count because the x-lines come
        /// first in the buffer.
        /// </summary>
        private void CreateLineVertexBufferXLoopY(int j)
        {
            #region 作業用変数

            //  モデルの参照位置
            System.Drawing.Point point;                                     //  MP 保存場所の参照位置

            #endregion

            int xx;
            int[] newIndex;
            int work;

            ShapeVerticesBase vert = this.Vertices;

            newIndex = new int[2];
            work = (vert.Width - 2) * j * 2;     //  送り先の構造体の最初のアドレスを取得

            // In a grid with Width 5, row 2 starts at slot 3 × 2 × 2 = 12.
            point = vert.GetModelPoint(0, j);                         //  MP 保存場所の参照位置をポイント構造体の変数に代入します。
            int[] worxIdx = new int[1];
            worxIdx[0] = work;
            work = work + 1;
            this.AddLineVertex(worxIdx, point);

            xx = 1;
            if (1 < (vert.Width - 2))
            {
                do
                {
                    point = vert.GetModelPoint(xx, j);                        //  MP 保存場所の参照位置をポイント構造体の変数に代入します。
                    newIndex[0] = work;
                    work = work + 1;
                    newIndex[1] = work;
                    work = work + 1;
                    this.AddLineVertex(newIndex, point);

                    xx = xx + 1;
                }
                while (xx < (vert.Width - 2));
            }

            // The row ends with point Width − 2, in the slot after the last pair.
            point = vert.GetModelPoint(vert.Width - 2, j);                    // MP 保存場所の参照位置をポイント構造体の変数に代入します。
            int[] workIdx = new int[1];
            workIdx[0] = work;
            this.AddLineVertex(workIdx, point);
        }

        /// <summary>
        /// Parallel worker for y-line column i; it writes the 2 × (Height − 2) slots the sequential
        /// loop gives that column.
        /// </summary>
        private void CreateLineVertexBufferYLoopX(int i)
        {
            #region 作業用変数

            //  モデルの参照位置
            System.Drawing.Point point;                                     //  MP 保存場所の参照位置

            #endregion

            int yy;
            int[] newIndex;
            int work;

            ShapeVerticesBase vert = this.Vertices;

            newIndex = new int[2];
            // Column i starts after the x-lines, when shown, and i earlier columns of 2 × (Height − 2) slots.
            int xLineSlots = this.D3ViewerData.ApplicationData.WireframeData.XVisible ? vert.Height * (vert.Width - 2) * 2 : 0;
            // With Width 4, Height 5 and x-lines shown, column 1 starts at slot 20 + 6 = 26.
            work = xLineSlots + (vert.Height - 2) * i * 2;     //  送り先の構造体の最初のアドレスを取得

            point = vert.GetModelPoint(i, 0);                         //  MP 保存場所の参照位置をポイント構造体の変数に代入します。
            int[] workIdx = new int[1];
            workIdx[0] = work;
            work = work + 1;
            this.AddLineVertex(workIdx, point);

            yy = 1;
            if (1 < (vert.Height - 2))
            {
                do
                {
                    point = vert.GetModelPoint(i, yy);                        //  MP 保存場所の参照位置をポイント構造体の変数に代入します。
                    newIndex[0] = work;
                    work = work + 1;
                    newIndex[1] = work;
                    work = work + 1;
                    this.AddLineVertex(newIndex, point);

                    yy = yy + 1;
                }
                while (yy < (vert.Height - 2));
            }

            // Point Height − 2 closes the column in a single slot.
            point = vert.GetModelPoint(i, vert.Height - 2);                    // MP 保存場所の参照位置をポイント構造体の変数に代入します。
            int[] workIdx2 = new int[1];
            workIdx2[0] = work;
            this.AddLineVertex(workIdx2, point);
        }
        #endregion
    }
}
