namespace BridaNo.Properties {
    /// <summary>
    ///   ローカライズされた文字列などを検索するための、厳密に型指定されたリソース クラスです。
    /// </summary>
    // このクラスは StronglyTypedResourceBuilder クラスが ResGen
    // または Visual Studio のようなツールを使用して自動生成されました。
    // メンバーを追加または削除するには、.ResX ファイルを編集して、/str オプションと共に
    // ResGen を実行し直すか、または VS プロジェクトをビルドし直します。
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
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
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("BridaNo.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   厳密に型指定されたこのリソース クラスを使用して、現在のスレッドのすべての資源検索に対する
        ///   CurrentUICulture プロパティをオーバーライドします。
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
        
        internal static System.Drawing.Bitmap Folder {
            get {
                object obj = ResourceManager.GetObject("Folder", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap gia2 {
            get {
                object obj = ResourceManager.GetObject("gia2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Help_6522 {
            get {
                object obj = ResourceManager.GetObject("Help_6522", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap License {
            get {
                object obj = ResourceManager.GetObject("License", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap LogOut {
            get {
                object obj = ResourceManager.GetObject("LogOut", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap QandA_16x {
            get {
                object obj = ResourceManager.GetObject("QandA_16x", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   問い合わせ先URLのローカライズされた文字列を検索します。
        /// </summary>
        internal static string RES_ASK_ME_URL {
            get {
                return ResourceManager.GetString("RES_ASK_ME_URL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   パスワード再設定URLのローカライズされた文字列を検索します。
        /// </summary>
        internal static string RES_FORGOT_PWD_URL {
            get {
                return ResourceManager.GetString("RES_FORGOT_PWD_URL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   入力されたＩＤ、またはパスワードが一致しません。再度ご確認下さい のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string RES_LOGIN_INF_INVALID_MSG {
            get {
                return ResourceManager.GetString("RES_LOGIN_INF_INVALID_MSG", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ログインＩＤが入力されていません! のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string RES_LOGIN_LOGINID_EMPTY_MSG {
            get {
                return ResourceManager.GetString("RES_LOGIN_LOGINID_EMPTY_MSG", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ログインＩＤが８桁未満だと上二桁が80または50で始まって下6桁が数字であること のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string RES_LOGIN_PREID_ERR_MSG {
            get {
                return ResourceManager.GetString("RES_LOGIN_PREID_ERR_MSG", resourceCulture);
            }
        }
        
        /// <summary>
        ///   パスワードが入力されていません! のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string RES_LOGIN_PWD_EMPTY_MSG {
            get {
                return ResourceManager.GetString("RES_LOGIN_PWD_EMPTY_MSG", resourceCulture);
            }
        }
        
        /// <summary>
        ///   起動しているSOGO.NET System 22i,22の製品だけでなく、起動ランチャーなど同梱の製品も終了して、Windows標準のプログラム削除から、下記ソフトを削除してください。&u_000D
        ///&u_000D
        ///* DORBEBEX.NET System 22(20.22)
        ///* DORBEBEX.NET System 22i(20.05) のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string RES_OLDVER_UNINSTALL_MSG {
            get {
                return ResourceManager.GetString("RES_OLDVER_UNINSTALL_MSG", resourceCulture);
            }
        }
        
        /// <summary>
        ///   旧バージョンからのアップデートについて のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string RES_OLDVER_UNINSTALL_TITLE {
            get {
                return ResourceManager.GetString("RES_OLDVER_UNINSTALL_TITLE", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap Server {
            get {
                object obj = ResourceManager.GetObject("Server", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap VersionInfo_16x {
            get {
                object obj = ResourceManager.GetObject("VersionInfo_16x", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}
