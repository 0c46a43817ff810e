using MiraTo.D2Model.Roi;

namespace MiraTo.D3Measurement.SurfaceRoughness
{
    /// <summary>
    /// 표면 거칠기 측정 및 결과를 저장하기 위한 클래스입니다.
    /// </summary>
    public class SurfaceRoughnessResult : IMeasurementResult
    {
        /// <summary>
        /// Sq(All) 결과 값입니다.
        /// </summary>
        public MeasurementItem Sq { get; } = new MeasurementItem(MeasurementItemType.SurfaceRoughnessSq);

        /// <summary>
        /// Ssk(All) 결과 값입니다.
        /// </summary>
        public MeasurementItem Ssk { get; } = new MeasurementItem(MeasurementItemType.SurfaceRoughnessSsk);

        /// <summary>
        /// Sku(All) 결과 값입니다.
        /// </summary>
        public MeasurementItem Sku { get; } = new MeasurementItem(MeasurementItemType.SurfaceRoughnessSku);

        /// <summary>
        /// Sp(All) 결과 값입니다.
        /// </summary>
        public MeasurementItem Sp { get; } = new MeasurementItem(MeasurementItemType.SurfaceRoughnessSp);

        /// <summary>
        /// Sv(All) 결과 값입니다.
        /// </summary>
        public MeasurementItem Sv { get; } = new MeasurementItem(MeasurementItemType.SurfaceRoughnessSv);
        
        /// <summary>
        /// Sz(All) 결과 값입니다.
        /// </summary>
        public MeasurementItem Sz { get; } = new MeasurementItem(MeasurementItemType.SurfaceRoughnessSz);
        
        /// <summary>
        /// Sa(All) 결과 값입니다.
        /// </summary>
        public MeasurementItem Sa { get; } = new MeasurementItem(MeasurementItemType.SurfaceRoughnessSa);

        /// <summary>
        /// S-Filter 필터값입니다.
        /// </summary>
        public MeasurementItem SFilterItem { get; } = new MeasurementItem(MeasurementItemType.SurfaceRoughnessSFilter);

        /// <summary>
        /// L-Filter 필터값입니다.
        /// </summary>
        public MeasurementItem LFilterItem { get; } = new MeasurementItem(MeasurementItemType.SurfaceRoughnessLFilter);
        
        /// <summary>
        /// SFilterItem and LFilterItem take the reported filter values, while SFilter and LFilter
        /// take the whole-image filter settings; the two pairs are kept apart.
        /// </summary>
        internal SurfaceRoughnessResult(double sq, double ssk, double sku, double sp, double sv, double sz,double sa,double sFilterValue, double lFilterValue,
                                           double sFilter, double lFilter, IRoi roi)
        {
            Sq.Value = sq;
            Sp.Value = sp;
            Sv.Value = sv;
            Sz.Value = sz;
            Sa.Value = sa;
            Ssk.Value = ssk;
            Sku.Value = sku;
            SFilterItem.Value = sFilterValue;
            LFilterItem.Value = lFilterValue;
            SFilter = sFilter;
            LFilter = lFilter;
            Roi = roi;
            // Copy matches values by index, so this order must stay the same for both source and
            // target and must match any code that reads Items by position.
            Items = new[] { Sq, Ssk, Sku, Sp, Sv, Sz, Sa, SFilterItem, LFilterItem };
        }

        /// <summary>
        /// 표면 거칠기 필터 적용 시 전체이미지에 대한 필터값입니다. S-Filter값 이상을 통과시킵니다.
        /// </summary>
        public double SFilter { get; set; }
        
        /// <summary>
        /// 표면 거칠기 필터 적용 시 전체이미지에 대한 필터값입니다. L-Filter값 이하를 통과시킵니다.
        /// </summary>
        public double LFilter { get; set; }

        /// <summary>
        /// 표면 거칠기 측정에 사용한 ROI입니다.
        /// </summary>
        public IRoi Roi { get; private set; }

        /// <summary>
        /// 항목별 측정 결과입니다.
        /// </summary>
        public MeasurementItem[] Items { get; }

        /// <summary>
        /// 검출된 이미지 영역 정보(2D CD)를 반환하기 위해 XY 및 Z 축방향 보정값(Calibration)을 설정합니다.
        /// </summary>
        /// <param name="newXYCalib">X,Y 축방향 보정데이터 입니다.</param>
        /// <param name="newZCalib">Z 축방향 보정데이터 입니다.</param>
        public void SetCalibration(Calibration newXYCalib, Calibration newZCalib)
        {
        }

        /// <summary>
        /// 이미지 좌위치 정보(XYCoordinateData)를 반환하기 위해 XYCoordinateData를 설정합니다.
        /// </summary>
        /// <param name="newXYCoordinate">이미지 정방향 제한좌표 설정정보입니다.</param>
        public void SetXYCoordinate(ImageCoordinateData newXYCoordinate)
        {
        }

        /// <summary>
        /// Overwrites this result's values in place, leaving the existing MeasurementItem objects
        /// held by Items unchanged.
        /// </summary>
        public void Copy(SurfaceRoughnessResult src)
        {
            for (int i = 0; i < Items.Length; i++)
            {
                // Items has the same fixed length and order in every instance, so index i points
                // to the same quantity in src and in this result.
                Items[i].Value = src.Items[i].Value;
            }
            // The ROI reference is shared with the source, not cloned, so later changes to that
            // ROI show up in both results.
            Roi = src.Roi;
            SFilter = src.SFilter;
            LFilter = src.LFilter;
        }

        public SurfaceRoughnessResult Clone()
        {
            // Values go in constructor parameter order, which differs from the Items order; a null
            // ROI stays null in the clone.
            return new SurfaceRoughnessResult(Sq.Value, Ssk.Value, Sku.Value, Sp.Value, Sv.Value, Sz.Value, Sa.Value, SFilterItem.Value, LFilterItem.Value, SFilter, LFilter, Roi?.Clone());
        }

    }
}
