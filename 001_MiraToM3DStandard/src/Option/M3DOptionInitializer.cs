/*
 * Decorator base for option initializers: it wraps another IM3DInitializer and forwards every
 * interface call to it unchanged, so a subclass overrides only the steps its option changes and
 * calls base to keep the wrapped behaviour. Wrappers are stacked at startup, each taking the chain
 * built so far as its base, and IsOptionEnable decides whether a wrapper is kept. Forwarding
 * passes the arguments through as received and returns the wrapped result without checking it.
 */
namespace MiraTo.M3DStandard.Option
{
    /// <summary>
    /// MeasureでオプションボタンがONだったらオプション更新します。
    /// </summary>
    abstract class M3DOptionInitializer : IM3DInitializer
    {
        /// <summary>
        /// Next initializer in the chain. Every forwarding call dereferences it, so it must not be
        /// null.
        /// </summary>
        private readonly IM3DInitializer baseInitializer;

        protected M3DOptionInitializer(IM3DInitializer _baseInitializer)
        {
            this.baseInitializer = _baseInitializer;
        }

        /// <summary>
        /// StandardOptions reads this right after construction, and a value of false drops the
        /// wrapper there, so none of its overrides take part.
        /// </summary>
        public abstract bool IsOptionEnable
        {
            get;
        }

        public virtual void Initialize(
                 MiraTo.M3DApp.M3DProperties.IM3DConfig m3dConfig
               , MiraTo.M3DApp.Special.IM3DFactory factory)
        {
            this.baseInitializer.Initialize(m3dConfig, factory);
        }

        public virtual IStandardMainController CreateMainController(
                MiraTo.M3DApp.CommandLineArgs _args
              , MiraTo.M3DApp.DocumentCondition.IDocumentCondition _initDocViewCondition
              , MiraTo.M3DApp.DocumentCondition.ID3ViewCondition _initD3ViewCondition
              , MiraTo.M3DApp.DocumentCondition.ID2ViewCondition _initD2ViewCondition
              , MiraTo.M3DStandard.ProductInfo.IAvailableModeChecker _avilableModeChecker)
        {
            return this.baseInitializer.CreateMainController(
                                            _args
                                          , _initDocViewCondition
                                          , _initD3ViewCondition
                                          , _initD2ViewCondition
                                          , _avilableModeChecker);
        }

        public virtual MiraTo.M3DApp.M3DProperties.IM3DConfig CreateM3DConfig(
                bool _browseOnly
              , bool _dataTransferOnly
              , bool _outputDataEnable
              , MiraTo.M3DApp.M3DProperties.D3ViewConfig _d3ViewConfig
              , MiraTo.M3DApp.M3DProperties.IProfileConfig _profileConfig
              , MiraTo.M3DApp.M3DProperties.IFileLoadSetting _fileLoadSetting
              , string _applicationTitle
              , bool _winROOFisCloud)
        {
            return this.baseInitializer.CreateM3DConfig(
                                            _browseOnly
                                          , _dataTransferOnly
                                          , _outputDataEnable
                                          , _d3ViewConfig
                                          , _profileConfig
                                          , _fileLoadSetting
                                          , _applicationTitle
                                          , _winROOFisCloud);
        }

        public virtual MiraTo.M3DApp.Special.IM3DFactory CreateM3DFactory()
        {
            return this.baseInitializer.CreateM3DFactory();
        }

        public virtual MiraTo.M3DApp.M3DProperties.IProfileConfig CreateProfileConfig()
        {
            return this.baseInitializer.CreateProfileConfig();
        }

        /// <summary>
        /// Unlike the other members, this is not virtual, so a subclass cannot override it and the
        /// wrapped initializer's D3 view config is returned.
        /// </summary>
        public MiraTo.M3DApp.M3DProperties.D3ViewConfig CreateD3ViewConfig()
        {
            return this.baseInitializer.CreateD3ViewConfig();
        }

        /// <summary>
        /// Each wrapper in a stack forwards the call down to its base until the call reaches the
        /// innermost initializer.
        /// </summary>
        public virtual void Uninitialize()
        {
            this.baseInitializer.Uninitialize();
        }
    }
}
