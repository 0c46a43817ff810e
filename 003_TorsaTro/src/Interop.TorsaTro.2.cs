/*
 * Declares the managed side of a COM component that controls accessories: creatable classes for
 * two lamps, an aperture stop, a shutter and filter blocks, dual interfaces for a prism and
 * database entries, structs that carry records across, and enums of the integer codes it
 * exchanges. The extern InternalCall methods on each ComImport class have no managed body; the
 * runtime creates the COM object from the class Guid and forwards each call to it. DispId values
 * let late-bound callers reach the same members, with both lamp classes sharing one numbering.
 * Collections expose GetEnumerator at DispId -4 so foreach works. Most enums reserve -1 for
 * unknown.
 */
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace TorsaTro
{
    /// <summary>
    /// Diaランプ制御クラス
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [Guid("4D8E961D-5593-4C7D-BB72-ABF66FADE539")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComImport()]
    public class DiaLampClass : IDiaLamp, DiaLamp
    {
        
        // Diaランプ制御クラスの状態変更メソッドです。
        [DispId(3)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void _OnStatusChanged([In()][MarshalAs(UnmanagedType.BStr)] string strStatus);

        // 明るさを 1 段階上げます。
        [DispId(22)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Increase();

        // 明るさを 1 段階下げます。
        [DispId(23)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Decrease();

        // ランプを ON にします。
        [DispId(20)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void On();

        // ランプを OFF にします。
        [DispId(21)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Off();

        // カメラ用の電圧を設定します。
        [DispId(32)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SetVoltageForCamera();
    }

    /// <summary>
    /// Sequential layout with Pack = 8 keeps the declared field order across the COM boundary. In a
    /// 64-bit process the int fills offsets 0–3, four padding bytes follow, and the BSTR pointer
    /// sits at offset 8, for 16 bytes in all. In a 32-bit process the pointer follows at offset 4,
    /// for 8 bytes. A null ElementName crosses as a null BSTR. IDbBarrierFilters.Add and
    /// IDbDichroicMirrors.Add take this struct by reference, and FilterBlockData embeds it inline.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    [Guid("9595F283-BF84-4E1A-8357-BE0EE3D1844C")]
    public struct ElementData
    {
        
        /// int
        public int ElementPosition;
        
        /// BSTR->wchar_t*
        [MarshalAs(UnmanagedType.BStr)]
        public string ElementName;
    }

    /// <summary>
    /// Codes run 1 to 12 with no gaps and no unknown member. default(EnumAccessory) is therefore 0,
    /// which matches no name. Casting an int outside 1–12 gives an unnamed value, not an exception,
    /// so check it with Enum.IsDefined before use.
    /// </summary>
    [Guid("E9ABAA25-5229-4921-9A3C-04F3C46DE7C8")]
    public enum EnumAccessory
    {
        
        /// ノーズピース
        AccessoryNosepiece = 1,
        
        /// Epi ランプ状態
        AccessoryEpiLamp = 2,
        
        /// Epi ランプ電圧
        AccessoryEpiLampVoltage = 3,
        
        /// Dia ランプ状態
        AccessoryDiaLamp = 4,
        
        /// Dia ランプ電圧
        AccessoryDiaLampVoltage = 5,
        
        /// フィルタブロック
        AccessoryFilterBlockCassette = 6,
        
        /// EPIアパーチャ絞り
        AccessoryEpiApertureStop = 7,
        
        /// Zドライブ
        AccessoryZDrive = 8,
        
        /// DICプリズム
        AccessoryDICPrism = 9,
        
        /// DICプリズムシフト設定
        AccessoryDICPrismShift = 10,
        
        /// ND フィルタ
        AccessoryNDFilter = 11,
        
        /// EPIシャッタ
        AccessoryEpiShutter = 12,
    }

    /// <summary>
    /// Named states start at 1, so 0, the value of a fresh field, is neither a state nor AfUnknown.
    /// Test for AfWait or AfRun explicitly instead of treating every value other than -1 as valid.
    /// </summary>
    [Guid("78AB405A-0C71-4024-8DC0-3757E2F843F4")]
    public enum EnumAf
    {
        
        /// 不明
        AfUnknown = -1,
        
        /// 停止中
        AfWait = 1,
        
        /// ピント調整中
        AfRun = 2,
    }

    /// <summary>
    /// Values 1 to 4 follow one sequence after the -1 unknown. A reported 0 therefore matches no
    /// member.
    /// </summary>
    [Guid("46958F10-8738-429D-BDE8-6224AC7B7E63")]
    public enum EnumAfObservationMode
    {
        
        /// 不明
        AfObservationModeUnknown = -1,
        
        /// 明視野
        AfBF = 1,
        
        /// 暗視野
        AfDF = 2,
        
        /// <summary>
        /// AfOPT1 and AfOPT2 continue the numbering after AfDF at 3 and 4.
        /// </summary>
        AfOPT1 = 3,
        
        AfOPT2 = 4,
    }

    /// <summary>
    /// Each recipe's value is one less than its displayed number: the "No.5" recipe is AfRecipe05 =
    /// 4. To turn a shown recipe number n into this enum, cast n - 1, which is valid for n from 1
    /// to 10. Zero is a real recipe here, not an empty default.
    /// </summary>
    [Guid("318E8BA3-24D7-462F-9A5F-1607798EBA23")]
    public enum EnumAfRecipeMode
    {
        
        /// 不明
        AfRecipeUnknown = -1,
        
        /// No.1
        AfRecipe01 = 0,
        
        /// No.2
        AfRecipe02 = 1,
        
        /// No.3
        AfRecipe03 = 2,
        
        /// No.4
        AfRecipe04 = 3,
        
        /// No.5
        AfRecipe05 = 4,
        
        /// No.6
        AfRecipe06 = 5,
        
        /// No.7
        AfRecipe07 = 6,
        
        /// No.8
        AfRecipe08 = 7,
        
        /// No.9
        AfRecipe09 = 8,
        
        /// No.10
        AfRecipe10 = 9,
    }

    /// <summary>
    /// This enum is separate from EnumSearchMode, whose members also begin with AfSearchMode. Here
    /// the first mode is 1, while there 0 means no search, so values must not be cast from one enum
    /// to the other.
    /// </summary>
    [Guid("AAEECE69-E99B-487C-BC0B-D01EDB274CCA")]
    public enum EnumAfSearch
    {
        
        /// 不明
        AfSearchUnknown = -1,
        
        /// <summary>
        /// The two search modes are 1 and 2. No member uses 0.
        /// </summary>
        AfSearchMode1 = 1,
        
        AfSearchMode2 = 2,
    }

    /// <summary>
    /// The values jump from 3 to 9, so a code from 4 to 8 names no member. Do not compare statuses
    /// with &lt; or &gt; as if the numbers formed a range.
    /// </summary>
    [Guid("C8D8E456-4065-47E3-86CE-28E891AF602F")]
    public enum EnumAfStatus
    {
        
        /// 不明
        AfStatusUnknown = -1,
        
        /// 正位置
        AfStatusJustFocus = 1,
        
        /// 後ピン
        AfStatusUnderFocus = 2,
        
        /// 前ピン
        AfStatusOverFocus = 3,
        
        /// 範囲外
        AfStatusOutOfRange = 9,
    }

    /// <summary>
    /// KeepingRadius is 0, so the default of a fresh field is a real preset rather than unknown.
    /// </summary>
    [Guid("A5790086-B63C-4D42-BF2F-089A31D21361")]
    public enum EnumAperturePresets
    {
        
        /// 不明
        AperturePresetsUnknown = -1,
        
        /// 開口径維持
        KeepingRadius = 0,
        
        /// 開口径記憶
        StoredRadius = 1,
        
        /// 虹彩 3/4 値の記憶
        ThreeQuartersOfIris = 2,
    }

    /// <summary>
    /// Controller kinds run 1 to 7 with no gaps. -1 is kept for unknown and 0 is unnamed.
    /// </summary>
    [Guid("1ADE81CE-346E-4B89-A722-0BA3B7073F0D")]
    public enum EnumController
    {
        
        /// 不明
        ControllerUnknown = -1,
        
        /// LVコントローラ
        LV_Controller = 1,
        
        /// Eコントローラ
        E_Controller = 2,
        
        /// AFコントローラ
        AF_Controller = 3,
        
        /// <summary>
        /// LV100NDA_Controller through LVINAD_Controller continue the sequence at 4 to 7. Their
        /// names stand as given.
        /// </summary>
        LV100NDA_Controller = 4,
        
        LV150NA_Controller = 5,
        
        LVNCNTN_Controller = 6,
        
        LVINAD_Controller = 7,
    }

    /// <summary>
    /// Only two positions are defined, 1 and 2. 0 is unnamed.
    /// </summary>
    [Guid("812A5D59-50ED-4332-81E3-CF774AF0C451")]
    public enum EnumDICPosition
    {
        
        /// 不明
        DICPositionUnknown = -1,
        
        /// ポジションA
        DICPositionA = 1,
        
        /// ポジションB
        DICPositionB = 2,
    }

    /// <summary>
    /// Values 0 to 3 cover every on/off pairing of the two lamps. 0 means neither lamp is enabled,
    /// not unknown.
    /// </summary>
    [Guid("330E1DDC-D87C-4A94-84FD-07AA036CF7E7")]
    public enum EnumEpiDiaLampMode
    {
        
        /// 不明
        EpiDiaLampModeUnknown = -1,
        
        /// <summary>
        /// EpiDiaDisable = 0 is also what default(EnumEpiDiaLampMode) yields.
        /// </summary>
        EpiDiaDisable = 0,
        
        EpiEnable = 1,
        
        DiaEnable = 2,
        
        /// <summary>
        /// EpiDiaEnable equals EpiEnable | DiaEnable numerically (1 | 2 = 3). The enum has no Flags
        /// attribute, so only 0 to 3 are named values.
        /// </summary>
        EpiDiaEnable = 3,
    }

    /// <summary>
    /// Unknown is 0 here, unlike most enums in this file, so default(EnumFiberType) is
    /// FiberTypeUnknown. Values 1 and 2 are unnamed, and the defined types are 3 and 4.
    /// </summary>
    [Guid("A34A8816-7A8F-40A1-99DD-D02A1D081BFF")]
    public enum EnumFiberType
    {
        
        /// 不明
        FiberTypeUnknown = 0,
        
        /// ファイバ(EXFO)
        FiberTypeExfo = 3,
        
        /// ファイバ
        FiberTypeBellerio = 4,
    }

    /// <summary>
    /// FilterUnknown (-1) and FilterNotMounted (0) are different codes: the first is the unknown
    /// case, the second the "no filter" case. The kinds that can be mounted follow at 1 to 4.
    /// </summary>
    [Guid("CB359DB3-6746-4FD0-B8A2-38D659DBEE46")]
    public enum EnumFilterType
    {
        
        /// 不明
        FilterUnknown = -1,
        
        /// フィルタなし
        FilterNotMounted = 0,
        
        /// 励起
        ExcitationFilter = 1,
        
        /// バリア
        BarrierFilter = 2,
        
        /// DCM
        DichroicMirror = 3,
        
        /// フィルタブロック
        FilterBlock = 4,
    }

    /// <summary>
    /// The nine presets cover every pairing of an Epi setting with a Dia setting, each in the order
    /// memorised value, off, none (0, 1, 2). The value is 3 × Epi index + Dia index; for example,
    /// Epi off with Dia none is 3 × 1 + 2 = 5, IlluminantPresetsEpiOffDiaNone.
    /// </summary>
    [Guid("A19A38AD-BDB7-47E8-97EC-0EB902D988F8")]
    public enum EnumIlluminantPresets
    {
        
        /// 不明
        IlluminantPresetsUnknown = -1,
        
        /// Epi 記憶値、Dia 記憶値
        IlluminantPresetsEpiMemDiaMem = 0,
        
        /// Epi 記憶値、Dia オフ
        IlluminantPresetsEpiMemDiaOff = 1,
        
        /// Epi 記憶値、Dia なし
        IlluminantPresetsEpiMemDiaNone = 2,
        
        /// Epi オフ、Dia 記憶値
        IlluminantPresetsEpiOffDiaMem = 3,
        
        /// Epi オフ、Dia オフ
        IlluminantPresetsEpiOffDiaOff = 4,
        
        /// Epi オフ、Dia なし
        IlluminantPresetsEpiOffDiaNone = 5,
        
        /// Epi なし、Dia 記憶値
        IlluminantPresetsEpiNoneDiaMem = 6,
        
        /// Epi なし、Dia オフ
        IlluminantPresetsEpiNoneDiaOff = 7,
        
        /// Epi なし、Dia なし
        IlluminantPresetsEpiNoneDiaNone = 8,
    }

    /// <summary>
    /// Three states: -1 unknown, 0 disabled, 1 enabled. FilterBlockCassetteClass switches between
    /// the last two with EnableInterlock and DisableInterlock.
    /// </summary>
    [Guid("67463BD9-E081-4AD5-9147-B69D7EA9AAC8")]
    public enum EnumInterlockMode
    {
        
        /// 不明
        InterlockUnknown = -1,
        
        /// インターロック無効
        InterlockDisabled = 0,
        
        /// インターロック有効
        InterlockEnabled = 1,
    }

    /// <summary>
    /// This also uses 3 × Epi index + Dia index, but the orders differ from EnumIlluminantPresets:
    /// Epi runs on, none, off, and Dia runs none, off, memorised. Epi off with Dia memorised is 3 ×
    /// 2 + 2 = 8, whereas the matching illuminant preset is 3. Values must be mapped by name, never
    /// cast across.
    /// </summary>
    [Guid("0CF46113-5C70-4424-BBB1-563FDC252ACB")]
    public enum EnumLampPresets
    {
        
        /// 不明
        LampPresetsUnknown = -1,
        
        /// Epiオン/Diaなし
        LampPresetsEpiOnDiaNone = 0,
        
        /// Epiオン/Diaオフ
        LampPresetsEpiOnDiaOff = 1,
        
        /// Epiオン/Dia記憶値
        LampPresetsEpiOnDiaOn = 2,
        
        /// Epiなし/Diaなし
        LampPresetsEpiNoneDiaNone = 3,
        
        /// Epiなし/Diaオフ
        LampPresetsEpiNoneDiaOff = 4,
        
        /// Epiなし/Dia記憶値
        LampPresetsEpiNoneDiaOn = 5,
        
        /// Epiオフ/Diaなし
        LampPresetsEpiOffDiaNone = 6,
        
        /// Epiオフ/Diaオフ
        LampPresetsEpiOffDiaOff = 7,
        
        /// Epiオフ/Dia記憶値
        LampPresetsEpiOffDiaOn = 8,
    }

    /// <summary>
    /// Unknown is 0, so a fresh field reads as unknown. Values 3, 4 and 6 are unnamed.
    /// </summary>
    [Guid("3B745C2A-EA7A-446A-9BD9-1103B7AB56CD")]
    public enum EnumLampType
    {
        
        /// 不明
        LampTypeUnknown = 0,
        
        /// 内蔵ランプ
        LampTypeInternal = 1,
        
        /// 外部ランプ
        LampTypeOutside = 2,
        
        /// <summary>
        /// The three LED types use 5, 7 and 8, leaving gaps after the non-LED types at 1 and 2.
        /// </summary>
        LampTypeLED = 5,
        
        LampTypeInternalLED = 7,
        
        LampTypeOutsideLED = 8,
    }

    /// <summary>
    /// LimitationNone is 0 and the other states follow at 1 to 3. Unknown stays -1.
    /// </summary>
    [Guid("20DB7939-4BB3-49CD-BB8D-A5F56D2F336E")]
    public enum EnumLimitation
    {
        
        /// 不明
        LimitationUnknown = -1,
        
        /// 制限なし
        LimitationNone = 0,
        
        /// <summary>
        /// LimitationLower, LimitationUpper and LimitationError take 1, 2 and 3.
        /// </summary>
        LimitationLower = 1,
        
        LimitationUpper = 2,
        
        LimitationError = 3,
    }

    /// <summary>
    /// The "no control" state is 1 rather than 0, so 0 is unnamed. ZLimitAndSkip is 4, not ZLimit |
    /// Skip (which would be 3), so these values cannot be combined as bits.
    /// </summary>
    [Guid("E417196A-2EC2-4713-94A5-BAB945959FCE")]
    public enum EnumNosepieceControl
    {
        
        /// 不明
        NosepieceControlUnknown = -1,
        
        /// 制限なし
        NosepieceControlNone = 1,
        
        /// "ZLimit"
        ZLimit = 2,
        
        /// "Skip"
        Skip = 3,
        
        /// "ZLimit+Skip"
        ZLimitAndSkip = 4,
    }

    /// <summary>
    /// Values skip 6, and also 13 and 14, before ObservationModeAll at 15. Those gaps name no
    /// member.
    /// </summary>
    [Guid("028CCD93-EFA0-468E-B93C-C13E7A320FBE")]
    public enum EnumObservationMode
    {
        
        /// 不明
        ObservationModeUnknown = -1,
        
        /// なし
        ObservationModeNone = 0,
        
        /// 明視野(BF)
        BrightField = 1,
        
        /// 暗視野(DF)
        DarkField = 2,
        
        /// 微分干渉(DIC)
        DIC = 3,
        
        /// 蛍光1
        Fluorescence1 = 4,
        
        /// 蛍光2
        Fluorescence2 = 5,
        
        /// <summary>
        /// ObservationMode1 to ObservationMode6 take 7 to 12, so ObservationModeN has value N + 6;
        /// for example, ObservationMode4 = 10.
        /// </summary>
        ObservationMode1 = 7,
        
        ObservationMode2 = 8,
        
        ObservationMode3 = 9,
        
        ObservationMode4 = 10,
        
        ObservationMode5 = 11,
        
        ObservationMode6 = 12,
        
        /// すべて
        ObservationModeAll = 15,
    }

    /// <summary>
    /// The modes come in pairs: for the k-th base mode (bright field 1, dark field 2, DIC 3,
    /// fluorescence 1 and 2 as 4 and 5), the Epi/Dia variant is 2k - 1 and the Epi-only variant is
    /// 2k. DIC gives 5 and 6. The transmitted-light mode follows alone at 11.
    /// </summary>
    [Guid("10D9C7F8-7B7E-4A8A-9939-2141901AF176")]
    public enum EnumOptionalObservationMode
    {
        
        /// 不明
        OptionalObservationModeUnknown = -1,
        
        /// なし
        OptionalObservationModeNone = 0,
        
        /// 明視野(Epi/Dia使用)
        BrightFieldEpiDia = 1,
        
        /// 明視野(Epi使用)
        BrightFieldEpi = 2,
        
        /// 暗視野(Epi/Dia使用)
        DarkFieldEpiDia = 3,
        
        /// 暗視野(Epi使用)
        DarkFieldEpi = 4,
        
        /// 微分干渉(Epi/Dia使用)
        DICEpiDia = 5,
        
        /// 微分干渉(Epi使用)
        DICEpi = 6,
        
        /// 蛍光1(Epi/Dia使用)
        Fluorescence1EpiDia = 7,
        
        /// 蛍光1(Epi使用)
        Fluorescence1Epi = 8,
        
        /// 蛍光2(Epi/Dia使用)
        Fluorescence2EpiDia = 9,
        
        /// 蛍光2(Epi使用)
        Fluorescence2Epi = 10,
        
        /// 透過照明
        OptionalObservationDia = 11,
    }

    /// <summary>
    /// Here 0 is a real mode meaning no search, unlike EnumAfSearch, where 0 is unnamed.
    /// </summary>
    [Guid("DA71811A-45D4-4883-A254-37527E3C3DAE")]
    public enum EnumSearchMode
    {
        
        /// 不明
        AfSearchModeUnknown = -1,
        
        /// 探索無し
        AfSearchModeWait = 0,
        
        /// 上方向探索
        AfSearchModeUp = 1,
        
        /// 上下方向探索
        AfSearchModeUpDown = 2,
    }

    /// <summary>
    /// Eight speed levels, 0 to 7, where each value equals the digit in its name. Unknown stays -1.
    /// </summary>
    [Guid("0C6D4C27-2533-4A5B-8951-A151840CFC3C")]
    public enum EnumSpeed
    {
        
        /// 不明
        SpeedUnknown = -1,
        
        /// <summary>
        /// Speed0 is also the default of a fresh field, so an unset field reads as the lowest
        /// level.
        /// </summary>
        Speed0 = 0,
        
        Speed1 = 1,
        
        Speed2 = 2,
        
        Speed3 = 3,
        
        Speed4 = 4,
        
        Speed5 = 5,
        
        Speed6 = 6,
        
        Speed7 = 7,
    }

    [Guid("4EF3009A-7E5F-4705-9839-EA12E7F19881")]
    public enum EnumStatus
    {
        
        /// 不明
        StatusUnknown = -1,
        
        /// 無効
        StatusFalse = 0,
        
        /// 有効
        StatusTrue = 1,
    }

    /// <summary>
    /// Each tolerance's value is one less than its name: ToleranceN = N - 1, so Tolerance10 = 9.
    /// Zero is Tolerance1, not an unset marker.
    /// </summary>
    [Guid("8F729E94-7E9B-4A94-990F-F6BB7A4C1129")]
    public enum EnumTolerance
    {
        
        /// 不明
        ToleranceUnknown = -1,
        
        /// <summary>
        /// Tolerance1 to Tolerance10 take 0 to 9.
        /// </summary>
        Tolerance1 = 0,
        
        Tolerance2 = 1,
        
        Tolerance3 = 2,
        
        Tolerance4 = 3,
        
        Tolerance5 = 4,
        
        Tolerance6 = 5,
        
        Tolerance7 = 6,
        
        Tolerance8 = 7,
        
        Tolerance9 = 8,
        
        Tolerance10 = 9,
    }

    /// <summary>
    /// The index in each name differs from its value: Transmission3 is 12, not 3. Convert by name,
    /// or through a lookup of the seven values 0, 3, 6, 12, 25, 50 and 100, never by casting a step
    /// index.
    /// </summary>
    [Guid("8B7001FE-486A-43EA-ACEB-03CE67E40DBF")]
    public enum EnumTransmission
    {
        
        /// 不明
        TransmissionUnknown = -1,
        
        Transmission0 = 0,
        
        /// <summary>
        /// After Transmission0 each value is roughly double the one before. A cast int that falls
        /// between them, such as 10, names no member.
        /// </summary>
        Transmission1 = 3,
        
        Transmission2 = 6,
        
        Transmission3 = 12,
        
        Transmission4 = 25,
        
        Transmission5 = 50,
        
        Transmission6 = 100,
    }

    /// <summary>
    /// Unknown is 0, so a fresh field reads as unknown. The defined drive types are 1 and 2.
    /// </summary>
    [Guid("3FCD39F1-30B9-4CC1-8DB3-1E9426369C0C")]
    public enum EnumZDriveType
    {
        ZDriveTypeUnknown = 0,
        
        ZDriveTypeIMA_FMA = 1,
        
        ZDriveTypeModuleAF = 2,
    }

    /// <summary>
    /// Unlike the other enums here, this one has no Guid. Its members are negative codes in four
    /// groups whose starting values are 100 apart, and within each group they count up by one.
    /// </summary>
    public enum Enum_BellerioLvError
    {
        /// <summary>
        /// The first group starts at -536214352 and runs one by one to -536214336, seventeen codes
        /// in all.
        /// </summary>
        NIKONLV_DEVICE_ERROR_BASE = -536214352,
        NIKONLV_ERROR_DRIVER = -536214351,
        NIKONLV_ERROR_TRANSFER = -536214350,
        NIKONLV_ERROR_BUSY = -536214349,
        NIKONLV_ERROR_OVERFLOW = -536214348,
        NIKONLV_ERROR_BADRESPONSE = -536214347,
        NIKONLV_ERROR_DEVICE = -536214346,
        NIKONLV_ERROR_PORTTIMEOUT = -536214345,
        NIKONLV_ERROR_NOTCONNECTED = -536214344,
        NIKONLV_ERROR_NODEVICE = -536214343,
        NIKONLV_ERROR_INVALIDCMD = -536214342,
        NIKONLV_ERROR_INVALIDARG = -536214341,
        NIKONLV_ERROR_NOACCESSORY = -536214340,
        NIKONLV_ERROR_SENDOVERFLOW = -536214339,
        NIKONLV_ERROR_UNSAFE = -536214338,
        NIKONLV_ERROR_TRANSMITFAIL = -536214337,
        NIKONLV_ERROR_NODEVICES = -536214336,
        /// <summary>
        /// The second group starts 100 higher, at -536214252, and runs to -536214246.
        /// </summary>
        NIKONLV_DATABASE_ERROR_BASE = -536214252,
        NIKONLV_ERROR_NOTCUSTOM = -536214251,
        NIKONLV_ERROR_DATABASEFULL = -536214250,
        NIKONLV_ERROR_CONSTANT = -536214249,
        NIKONLV_ERROR_BADPOSITION = -536214248,
        NIKONLV_ERROR_BADCODE = -536214247,
        NIKONLV_ERROR_NOTMOUNTED = -536214246,
        /// <summary>
        /// The third group starts at -536214152 and runs to -536214148. It has no separate base
        /// member.
        /// </summary>
        NIKONLV_ERROR_DIRECTSHOW = -536214152,
        NIKONLV_ERROR_INVALID_FORMAT = -536214151,
        NIKONLV_ERROR_GET_IMAGESIZE = -536214150,
        NIKONLV_ERROR_GET_IMAGE = -536214149,
        NIKONLV_ERROR_GRAPH_RUNNING = -536214148,
        /// <summary>
        /// The last group has two codes, -536214052 and -536214051.
        /// </summary>
        NIKONLV_ERROR_INVALID_HANDLE = -536214052,
        NIKONLV_ERROR_CREATE_FILE = -536214051,
    }

    /// <summary>
    /// 開口絞り制御クラス
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [Guid("3AE83DE1-2AF8-4215-BE75-71FD9D324E9B")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComImport()]
    public class EpiApertureStopClass : IEpiApertureStop, EpiApertureStop
    {
        
        // 開口絞り制御クラスの状態変更メソッドです。
        [DispId(3)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void _OnStatusChanged([In()][MarshalAs(UnmanagedType.BStr)] string strStatus);

        // 1 段階上げます。
        [DispId(22)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Increase();

        // 1 段階下げます。
        [DispId(23)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Decrease();

        // 開口径をデフォルト状態に戻します。
        [DispId(30)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SetApertureDefaults();
    }

    /// <summary>
    /// Epiランプ制御クラス
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("F5481148-DE7C-4DBA-A432-C761C6339B00")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ComImport()]
    public class EpiLampClass : IEpiLamp, EpiLamp
    {
        
        // Epiランプ制御クラスの状態変更メソッドです。
        [DispId(3)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void _OnStatusChanged([In()][MarshalAs(UnmanagedType.BStr)] string strStatus);

        // 明るさを 1 段階上げます。
        [DispId(22)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Increase();

        // 明るさを 1 段階下げます。
        [DispId(23)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Decrease();

        // ランプを ON にします。
        [DispId(20)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void On();

        // ランプを OFF にします。
        [DispId(21)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Off();

        // カメラ用の電圧を設定します。
        [DispId(32)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SetVoltageForCamera();
    }

    /// <summary>
    /// Epiシャッタ制御クラス
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [Guid("58343FAD-ACC0-449D-B82E-2E0875F46591")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComImport()]
    public class EpiShutterClass : IEpiShutter, EpiShutter
    {
        
        // Epiシャッタ制御クラスの状態変更メソッドです。
        [DispId(3)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void _OnStatusChanged([In()][MarshalAs(UnmanagedType.BStr)] string strStatus);

        // シャッタを開けます。
        [DispId(20)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Open();

        // シャッタを閉めます。
        [DispId(21)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Close();

        // シャッタを一定時間開けます。
        [DispId(30)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void OpenWithTimer([In()] int lTimer);
    }

    /// <summary>
    /// フィルタブロックカセット制御クラス
    /// </summary>
    [Guid("6BAB6C19-4BB2-4063-82B5-F44C958EC878")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComImport()]
    public class FilterBlockCassetteClass : IFilterBlockCassette, FilterBlockCassette
    {
        
        // フィルタブロックカセット制御クラスの状態変更メソッドです。
        [DispId(3)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void _OnStatusChanged([In()][MarshalAs(UnmanagedType.BStr)] string strStatus);

        // カセットを順方向に移動します。
        [DispId(22)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Forward();

        // カセットを逆方向に移動します。
        [DispId(23)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Reverse();

        // カセットのインターロックを有効にします。
        [DispId(31)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void EnableInterlock();

        // カセットのインターロックを解除します。
        [DispId(32)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void DisableInterlock();
    }

    /// <summary>
    /// フィルタブロック制御クラス
    /// </summary>
    [DefaultMember("Position")]
    [Guid("6892031F-DC07-4667-A4DA-C30D6D54F5FA")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComImport()]
    public class FilterBlockClass : IFilterBlock, FilterBlock
    {
        
        // フィルタブロック制御クラスの状態変更メソッドです。
        [DispId(3)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void _OnStatusChanged([In()][MarshalAs(UnmanagedType.BStr)] string strStatus);
    }

    /// <summary>
    /// Both fields are structs laid out inline in declaration order under the same Pack = 8 rule,
    /// so the ElementData part sits at offset 0 with the layout described for that struct.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    [Guid("BF4DF32B-45B6-46FB-AD15-68DC782485F5")]
    public struct FilterBlockData
    {
        /// <summary>
        /// An inline copy of the element record, not a reference: assigning it copies its int and
        /// string fields.
        /// </summary>
        public ElementData Element;
        public CompositionData Composition;
    }

    /// <summary>
    /// フィルターブロック情報管理クラス
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [Guid("DEE8D261-66BA-4A91-B19F-F07E21A53E51")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComImport()]
    public class FilterBlocksClass : IFilterBlocks, FilterBlocks, System.Collections.IEnumerable
    {
        
        // フィルタブロック情報管理クラスの列挙子を返す
        [DispId(-4)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, Custo" +
            "mMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        public virtual extern System.Collections.IEnumerator GetEnumerator();
    }

    /// <summary>
    /// A dual interface, so calls go through the vtable in declaration order; reordering or
    /// inserting members would shift the slots and call the wrong method. ReadDicCalibration
    /// returns the current value as an int, and SetDicCalibration takes one. AdjustDicCalibration
    /// and InitializeDicCalibration take no argument and act on the component side.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    [Guid("40FCAC43-8012-4FDF-9083-D29B4372FC80")]
    [ComImport()]
    public interface IDICPrism : IVolumeAccessory
    {
        
        // DICプリズム制御クラスの状態変更メソッドです。
        [DispId(3)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void _OnStatusChanged([In()][MarshalAs(UnmanagedType.BStr)] string strStatus);

        // 1 段階増やします。
        [DispId(22)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Increase();

        // 1 段階減らします。
        [DispId(23)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Decrease();

        // 退避位置に移動します。
        [DispId(31)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GoOutOfPosition();

        // 現在のDIC基準値を読み出します。
        [DispId(225)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int ReadDicCalibration();

        // DIC基準値を調整します。
        [DispId(226)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void AdjustDicCalibration();

        // DIC基準値をデフォルト値に戻します。
        [DispId(227)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void InitializeDicCalibration();

        // DIC基準値を設定します。
        [DispId(228)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetDicCalibration([In()] int lValue);
    }

    /// <summary>
    /// Derives from _IDeviceLink and adds only _OnStatusChanged at DispId 3, the same status number
    /// every class in this file uses.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    [Guid("C64C5896-AF8D-4520-B67F-E2C284A17015")]
    [ComImport()]
    public interface IDatabase : _IDeviceLink
    {
        
        // データベースクラス(IDatabase インターフェース)の状態変更メソッドです。
        [DispId(3)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void _OnStatusChanged([In()][MarshalAs(UnmanagedType.BStr)] string strStatus);
    }

    /// <summary>
    /// DefaultMember("Code") makes Code the member that late-bound callers reach when they use the
    /// object without naming a member. The interface derives from _IDbElement and itself declares
    /// only the status method.
    /// </summary>
    [DefaultMember("Code")]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    [Guid("1B069B84-282E-42EF-A0AA-0338C9C7B654")]
    [ComImport()]
    public interface IDbBarrierFilter : _IDbElement
    {
        
        // バリアフィルター情報クラスの状態変更メソッドです。
        [DispId(3)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void _OnStatusChanged([In()][MarshalAs(UnmanagedType.BStr)] string strStatus);
    }

    /// <summary>
    /// バリアフィルター情報管理クラス(IDbBarrierFiltersインターフェース)
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    [Guid("7FC48C7D-6C9F-4EE4-8EA5-F6A5C695410E")]
    [ComImport()]
    public interface IDbBarrierFilters : System.Collections.IEnumerable
    {
        
        // バリアフィルター情報管理クラスの列挙子を返す
        [DispId(-4)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, Custo" +
            "mMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        System.Collections.IEnumerator GetEnumerator();

        // バリアフィルター情報の登録
        [DispId(32)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int Add([In()] ref ElementData pNewData);

        // バリアフィルター情報の削除
        [DispId(33)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Remove([In()] int lIndex);
    }

    /// <summary>
    /// Declared in the same shape as IDbBarrierFilter: a dual interface over _IDbElement with Code
    /// as default member. IDbDichroicMirrors.Add registers its records from ElementData.
    /// </summary>
    [DefaultMember("Code")]
    [Guid("E6FCB965-784B-4F18-9296-91AE9849D93C")]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    [ComImport()]
    public interface IDbDichroicMirror : _IDbElement
    {
        
        // ミラー情報クラスの状態変更メソッドです。
        [DispId(3)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void _OnStatusChanged([In()][MarshalAs(UnmanagedType.BStr)] string strStatus);
    }

    /// <summary>
    /// ミラー情報管理クラス(IDbDichroicMirrorsインターフェース)
    /// </summary>
    [Guid("17E1D932-1A32-4716-91C6-A4F4195AD69D")]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    [ComImport()]
    public interface IDbDichroicMirrors : System.Collections.IEnumerable
    {
        
        // ミラー情報管理クラスの列挙子を返す
        [DispId(-4)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, Custo" +
            "mMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        System.Collections.IEnumerator GetEnumerator();

        // ミラー情報の登録
        [DispId(32)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int Add([In()] ref ElementData pNewData);

        // ミラー情報の削除
        [DispId(33)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Remove([In()] int lIndex);
    }

    /// <summary>
    /// Follows the same pattern as the other database element interfaces: dual, derived from
    /// _IDbElement, with Code as default member and only the status method declared here.
    /// </summary>
    [DefaultMember("Code")]
    [Guid("1F84AA44-74C7-4C77-A98D-AAE194BFC2FE")]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    [ComImport()]
    public interface IDbExcitationFilter : _IDbElement
    {
        
        // 励起フィルタークラスの状態変更メソッドです。
        [DispId(3)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void _OnStatusChanged([In()][MarshalAs(UnmanagedType.BStr)] string strStatus);
    }
}
