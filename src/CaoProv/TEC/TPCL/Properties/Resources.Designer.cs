namespace CaoProv.TEC.TPCL.Properties
{
    /// <summary>
    ///   ローカライズされた文字列などを検索するための、厳密に型指定されたリソース クラスです。
    /// </summary>
    // このクラスは StronglyTypedResourceBuilder クラスが ResGen
    // または Visual Studio のようなツールを使用して自動生成されました。
    // メンバーを追加または削除するには、.ResX ファイルを編集して、/str オプションと共に
    // ResGen を実行し直すか、または VS プロジェクトをビルドし直します。
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }

        /// <summary>
        ///   このクラスによって使用されているキャッシュされた ResourceManager インスタンスを返します。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("CaoProv.TEC.TPCL.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        /// <summary>
        ///   厳密に型指定されたこのリソース クラスを使用して、すべての resource 検索に対し
        ///   現在のスレッドの CurrentUICulture プロパティをオーバーライドします。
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
        ///   {0} と {1} に等しい大文字と小文字とアクセント記号が区別されるローカライズされた文字列形式を検索します。
        /// </summary>
        internal static string LFM_FILE_ENCODE {
            get {
                return ResourceManager.GetString("LFM_FILE_ENCODE", resourceCulture);
            }
        }

        /// <summary>
        ///   指定されたパス「{0}」の一部が見つかりません。 に等しい大文字と小文字とアクセント記号が区別されるローカライズされた文字列形式を検索します。
        /// </summary>
        internal static string MSG_ERR_DIRECTORY_NOT_FOUND {
            get {
                return ResourceManager.GetString("MSG_ERR_DIRECTORY_NOT_FOUND", resourceCulture);
            }
        }

        /// <summary>
        ///   認識できない型の引数を渡しました。 に等しい大文字と小文字とアクセント記号が区別されるローカライズされた文字列形式を検索します。
        /// </summary>
        internal static string MSG_ERR_INVALID_ARGUMENT_TYPE {
            get {
                return ResourceManager.GetString("MSG_ERR_INVALID_ARGUMENT_TYPE", resourceCulture);
            }
        }

        /// <summary>
        ///   認識できないタイプの指定です。 に等しい大文字と小文字とアクセント記号が区別されるローカライズされた文字列形式を検索します。
        /// </summary>
        internal static string MSG_ERR_INVALID_CONN_TYPE {
            get {
                return ResourceManager.GetString("MSG_ERR_INVALID_CONN_TYPE", resourceCulture);
            }
        }

        /// <summary>
        ///   {0} は null、空、または空白文字列だけにすることはできません。 に等しい大文字と小文字とアクセント記号が区別されるローカライズされた文字列形式を検索します。
        /// </summary>
        internal static string MSG_ERR_IS_NULL_OR_WHITE_SPACE {
            get {
                return ResourceManager.GetString("MSG_ERR_IS_NULL_OR_WHITE_SPACE", resourceCulture);
            }
        }

        /// <summary>
        ///   {0} 関数は false を返しました。 に等しい大文字と小文字とアクセント記号が区別されるローカライズされた文字列形式を検索します。
        /// </summary>
        internal static string MSG_ERR_RESULT_FALSE {
            get {
                return ResourceManager.GetString("MSG_ERR_RESULT_FALSE", resourceCulture);
            }
        }

        /// <summary>
        ///   または に等しい大文字と小文字とアクセント記号が区別されるローカライズされた文字列形式を検索します。
        /// </summary>
        internal static string MSG_WORD_OR {
            get {
                return ResourceManager.GetString("MSG_WORD_OR", resourceCulture);
            }
        }
    }
}
