namespace MiraTo.M3DUI.Profile.Extend.Serration {
    /// <summary>
    ///   ローカライズされた文字列などを検索するための、厳密に型指定されたリソース クラスです。
    /// </summary>
    // このクラスは ResGen または Visual Studio のようなツールを使用して StronglyTypedResourceBuilder
    // クラスから自動生成されました。
    // メンバーを追加または削除するには、.ResX ファイルを編集して、/str オプションと共に
    // ResGen を実行し直すか、または VS プロジェクトをビルドし直します。
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class SerrationResource {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal SerrationResource() {
        }
        
        /// <summary>
        ///   このクラスで使用されるキャッシュされた ResourceManager インスタンスを返します。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("MiraTo.M3DUI.Profile.Extend.Serration.SerrationResource", typeof(SerrationResource).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   厳密に型指定されたこのリソース クラスを使用して、すべての検索リソースの現在のスレッドの CurrentUICulture
        ///   プロパティをオーバーライドします。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   SerrationResource のローカリゼーションされた文字列を検索します。
        /// </summary>
        public static string MeasurementItemNameSerrationDepthAvg {
            get {
                return ResourceManager.GetString("MeasurementItemNameSerrationDepthAvg", resourceCulture);
            }
        }
        
        /// <summary>
        ///   SerrationResource のローカリゼーションされた文字列を検索します。
        /// </summary>
        public static string MeasurementItemNameSerrationDepthMax {
            get {
                return ResourceManager.GetString("MeasurementItemNameSerrationDepthMax", resourceCulture);
            }
        }
        
        /// <summary>
        ///   SerrationResource のローカリゼーションされた文字列を検索します。
        /// </summary>
        public static string MeasurementItemNameSerrationDepthMin {
            get {
                return ResourceManager.GetString("MeasurementItemNameSerrationDepthMin", resourceCulture);
            }
        }
        
        /// <summary>
        ///   SerrationResource のローカリゼーションされた文字列を検索します。
        /// </summary>
        public static string MeasurementItemNameSerrationWidth {
            get {
                return ResourceManager.GetString("MeasurementItemNameSerrationWidth", resourceCulture);
            }
        }
        
        /// <summary>
        ///   SerrationResource のローカリゼーションされた文字列を検索します。
        /// </summary>
        public static string MessageSerrationMeasure {
            get {
                return ResourceManager.GetString("MessageSerrationMeasure", resourceCulture);
            }
        }
        
        /// <summary>
        ///   SerrationResource のローカリゼーションされた文字列を検索します。
        /// </summary>
        public static string ResultNameSerration {
            get {
                return ResourceManager.GetString("ResultNameSerration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   SerrationResource のローカリゼーションされた文字列を検索します。
        /// </summary>
        public static string ToolTipSerration {
            get {
                return ResourceManager.GetString("ToolTipSerration", resourceCulture);
            }
        }
    }
}
