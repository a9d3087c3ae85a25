/*
 * Holds the program's named preferences as typed properties on one shared object, each backed by
 * the System.Configuration settings store under a key equal to its property name. Callers read and
 * write Settings.Default, and each property goes through the base indexer: the getter casts the
 * stored object to the declared type and the setter writes the value back. Values come from the
 * DefaultSettingValue attribute until a user value has been stored. Every entry is user-scoped, so
 * changes can be kept per user, but only once Save is called on the instance. The entries cover
 * window sizes and positions per orientation, network and server locations, folders, login state
 * and the last-used citation styles.
 */
namespace ValteLio.Properties {
    
    
    /// <summary>
    /// The app's settings, all user-scoped. The server addresses point at the account server
    /// stand-in (stubs/account_server.py) on this machine.
    /// </summary>
    public sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        /// <summary>
        /// Built once during type initialization and wrapped by Synchronized, so the single
        /// instance that Default hands out can be read and written from several threads.
        /// Constructing another Settings would give a separate object whose unsaved changes this
        /// one never sees.
        /// </summary>
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        /// <summary>
        /// Every caller goes through this same instance, so a value written here is visible to all
        /// other readers at once, even before any Save.
        /// </summary>
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        /// <summary>
        /// UserScopedSetting makes the value writable at run time and stored per user.
        /// DefaultSettingValue is text that the settings system converts to the property's type,
        /// here a four-part version string of the form System.Version.Parse accepts. A stored user
        /// value takes precedence over the default, so changing this attribute alone does not
        /// change what an existing user sees.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1.0.1.0")]
        public string CURRENT_VERSION {
            get {
                // The indexer looks the value up by name, so the key string must match the
                // property name exactly; an unknown key throws SettingsPropertyNotFoundException.
                // The indexer returns an object, hence the cast to the declared type.
                return ((string)(this["CURRENT_VERSION"]));
            }
            set {
                // Writing through the indexer raises SettingChanging, which a handler can cancel
                // so the value is not written, and then PropertyChanged. The new value stays in
                // memory only until Save persists it.
                this["CURRENT_VERSION"] = value;
            }
        }
        
        /// <summary>
        /// Default window sizes, one pair per orientation: the _HOR entries default to 854 high by
        /// 424 wide and the _VER entries to 600 high by 960 wide.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("854")]
        public int DEFAULT_HEIGHT_HOR {
            get {
                return ((int)(this["DEFAULT_HEIGHT_HOR"]));
            }
            set {
                this["DEFAULT_HEIGHT_HOR"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("600")]
        public int DEFAULT_HEIGHT_VER {
            get {
                return ((int)(this["DEFAULT_HEIGHT_VER"]));
            }
            set {
                this["DEFAULT_HEIGHT_VER"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("424")]
        public int DEFAULT_WIDTH_HOR {
            get {
                return ((int)(this["DEFAULT_WIDTH_HOR"]));
            }
            set {
                this["DEFAULT_WIDTH_HOR"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("960")]
        public int DEFAULT_WIDTH_VER {
            get {
                return ((int)(this["DEFAULT_WIDTH_VER"]));
            }
            set {
                this["DEFAULT_WIDTH_VER"] = value;
            }
        }
        
        /// <summary>
        /// Minimum sizes per orientation, defaulting to 600 high by 380 wide for _HOR and 450 high
        /// by 800 wide for _VER. Nothing in this class checks them against the default or stored
        /// sizes, so each value is independent of the others.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("600")]
        public int MIN_HEIGHT_HOR {
            get {
                return ((int)(this["MIN_HEIGHT_HOR"]));
            }
            set {
                this["MIN_HEIGHT_HOR"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("450")]
        public int MIN_HEIGHT_VER {
            get {
                return ((int)(this["MIN_HEIGHT_VER"]));
            }
            set {
                this["MIN_HEIGHT_VER"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("380")]
        public int MIN_WIDTH_HOR {
            get {
                return ((int)(this["MIN_WIDTH_HOR"]));
            }
            set {
                this["MIN_WIDTH_HOR"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("800")]
        public int MIN_WIDTH_VER {
            get {
                return ((int)(this["MIN_WIDTH_VER"]));
            }
            set {
                this["MIN_WIDTH_VER"] = value;
            }
        }
        
        /// <summary>
        /// The LAST_ sizes and positions start at 0 and hold whatever was last written for each
        /// orientation. The store keeps any int, including negative positions, with no clamping in
        /// this class.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int LAST_HEIGHT_HOR {
            get {
                return ((int)(this["LAST_HEIGHT_HOR"]));
            }
            set {
                this["LAST_HEIGHT_HOR"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int LAST_HEIGHT_VER {
            get {
                return ((int)(this["LAST_HEIGHT_VER"]));
            }
            set {
                this["LAST_HEIGHT_VER"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int LAST_WIDTH_HOR {
            get {
                return ((int)(this["LAST_WIDTH_HOR"]));
            }
            set {
                this["LAST_WIDTH_HOR"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int LAST_WIDTH_VER {
            get {
                return ((int)(this["LAST_WIDTH_VER"]));
            }
            set {
                this["LAST_WIDTH_VER"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int LAST_POS_X_HOR {
            get {
                return ((int)(this["LAST_POS_X_HOR"]));
            }
            set {
                this["LAST_POS_X_HOR"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int LAST_POS_X_VER {
            get {
                return ((int)(this["LAST_POS_X_VER"]));
            }
            set {
                this["LAST_POS_X_VER"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int LAST_POS_Y_HOR {
            get {
                return ((int)(this["LAST_POS_Y_HOR"]));
            }
            set {
                this["LAST_POS_Y_HOR"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int LAST_POS_Y_VER {
            get {
                return ((int)(this["LAST_POS_Y_VER"]));
            }
            set {
                this["LAST_POS_Y_VER"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool DEFAULT_IS_AUTOCLOSE {
            get {
                return ((bool)(this["DEFAULT_IS_AUTOCLOSE"]));
            }
            set {
                this["DEFAULT_IS_AUTOCLOSE"] = value;
            }
        }
        
        /// <summary>
        /// The default is 65536. No range is enforced here, so a stored zero or negative value is
        /// returned as is.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("65536")]
        public int DEFAULT_MESSAGE_LENGTH {
            get {
                return ((int)(this["DEFAULT_MESSAGE_LENGTH"]));
            }
            set {
                this["DEFAULT_MESSAGE_LENGTH"] = value;
            }
        }
        
        /// <summary>
        /// The socket host is kept as text rather than as an IPAddress, so a caller must parse it;
        /// IPAddress.Parse throws on a malformed value and TryParse returns false.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("127.0.0.1")]
        public string DEFAULT_SOCKET_IP {
            get {
                return ((string)(this["DEFAULT_SOCKET_IP"]));
            }
            set {
                this["DEFAULT_SOCKET_IP"] = value;
            }
        }
        
        /// <summary>
        /// The two socket ports are separate keys with adjacent defaults, 23000 and 23001. Changing
        /// one leaves the other untouched, so a user value for one can end up equal to the other.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("23000")]
        public int DEFAULT_SOCKET_PORT {
            get {
                return ((int)(this["DEFAULT_SOCKET_PORT"]));
            }
            set {
                this["DEFAULT_SOCKET_PORT"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("23001")]
        public int LOGIN_SOCKET_PORT {
            get {
                return ((int)(this["LOGIN_SOCKET_PORT"]));
            }
            set {
                this["LOGIN_SOCKET_PORT"] = value;
            }
        }
        
        /// <summary>
        /// The default 5000 is stored as a plain int with no unit attached to it.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("5000")]
        public int TCPSERVER_CONN_TIME_OUT {
            get {
                return ((int)(this["TCPSERVER_CONN_TIME_OUT"]));
            }
            set {
                this["TCPSERVER_CONN_TIME_OUT"] = value;
            }
        }
        
        /// <summary>
        /// Both folder defaults begin and end with a slash, so a file name can be appended directly
        /// to form a path.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("/CitationTool/Templates/")]
        public string DEFAULT_TEMPLATES_FOLDER {
            get {
                return ((string)(this["DEFAULT_TEMPLATES_FOLDER"]));
            }
            set {
                this["DEFAULT_TEMPLATES_FOLDER"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("/CitationTool/Temp/")]
        public string DEFAULT_TEMP_FOLDER {
            get {
                return ((string)(this["DEFAULT_TEMP_FOLDER"]));
            }
            set {
                this["DEFAULT_TEMP_FOLDER"] = value;
            }
        }
        
        /// <summary>
        /// True until a caller writes False and saves. Because the setting is user-scoped, each
        /// user account starts from True.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool FIRSTRUN {
            get {
                return ((bool)(this["FIRSTRUN"]));
            }
            set {
                this["FIRSTRUN"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string LAST_LOGIN_EMAIL {
            get {
                return ((string)(this["LAST_LOGIN_EMAIL"]));
            }
            set {
                this["LAST_LOGIN_EMAIL"] = value;
            }
        }
        
        /// <summary>
        /// The default is JSON text for an object with one key, a style name, mapped to -1. It is
        /// kept as a string, so readers must parse it and writers must serialize the whole object
        /// back.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("{\"APA (6th edition)\":-1}")]
        public string LAST_USED_CITATIONSTYLES {
            get {
                return ((string)(this["LAST_USED_CITATIONSTYLES"]));
            }
            set {
                this["LAST_USED_CITATIONSTYLES"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string SERVER_ADDRESS {
            get {
                return ((string)(this["SERVER_ADDRESS"]));
            }
            set {
                this["SERVER_ADDRESS"] = value;
            }
        }
        
        /// <summary>
        /// The URI_ entries are relative paths without a leading slash, and URL_ROOTSERVER's
        /// default ends with one. Appending one to the other therefore gives a single separator,
        /// for example the root followed by login.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("forgot-password")]
        public string URI_FORGOTPASSWORD {
            get {
                return ((string)(this["URI_FORGOTPASSWORD"]));
            }
            set {
                this["URI_FORGOTPASSWORD"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("login")]
        public string URI_LOGINHANDLER {
            get {
                return ((string)(this["URI_LOGINHANDLER"]));
            }
            set {
                this["URI_LOGINHANDLER"] = value;
            }
        }
        
        /// <summary>
        /// A composite format string with three slots. string.Format(URI_LOGINSTYLEEDITOR, "t1",
        /// "USER", "APA") yields styleeditor?auth=t1&amp;owner=USER&amp;style=APA. Passing fewer
        /// than three arguments throws FormatException, and the arguments are inserted as given,
        /// without URL encoding.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("styleeditor?auth={0}&owner={1}&style={2}")]
        public string URI_LOGINSTYLEEDITOR {
            get {
                return ((string)(this["URI_LOGINSTYLEEDITOR"]));
            }
            set {
                this["URI_LOGINSTYLEEDITOR"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("register")]
        public string URI_REGISTER {
            get {
                return ((string)(this["URI_REGISTER"]));
            }
            set {
                this["URI_REGISTER"] = value;
            }
        }
        
        /// <summary>
        /// Both version-check URLs share the same default but are separate keys, so a user value
        /// for one leaves the other at its default.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://127.0.0.1:18080/version.xml")]
        public string URL_MAC_VERSION_CHECK {
            get {
                return ((string)(this["URL_MAC_VERSION_CHECK"]));
            }
            set {
                this["URL_MAC_VERSION_CHECK"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://127.0.0.1:18080/version.xml")]
        public string URL_VERSION_CHECK {
            get {
                return ((string)(this["URL_VERSION_CHECK"]));
            }
            set {
                this["URL_VERSION_CHECK"] = value;
            }
        }
        
        /// <summary>
        /// URL_PROVIDER and URL_TEMPLATE default to subpaths under the root server's default, each
        /// ending with a slash. They are stored separately, so changing URL_ROOTSERVER does not
        /// move them.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://127.0.0.1:18080/provider/")]
        public string URL_PROVIDER {
            get {
                return ((string)(this["URL_PROVIDER"]));
            }
            set {
                this["URL_PROVIDER"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://127.0.0.1:18080/")]
        public string URL_ROOTSERVER {
            get {
                return ((string)(this["URL_ROOTSERVER"]));
            }
            set {
                this["URL_ROOTSERVER"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://127.0.0.1:18080/templates/")]
        public string URL_TEMPLATE {
            get {
                return ((string)(this["URL_TEMPLATE"]));
            }
            set {
                this["URL_TEMPLATE"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string USER_AUTHENTICATION {
            get {
                return ((string)(this["USER_AUTHENTICATION"]));
            }
            set {
                this["USER_AUTHENTICATION"] = value;
            }
        }
        
        /// <summary>
        /// Starts as False and is stored per user alongside USER_AUTHENTICATION, though nothing in
        /// this class ties the two together.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool USER_REMEMBERME {
            get {
                return ((bool)(this["USER_REMEMBERME"]));
            }
            set {
                this["USER_REMEMBERME"] = value;
            }
        }
        
        /// <summary>
        /// Stored as free text rather than an enum, so any string is accepted. Nothing in this
        /// class maps the value to the _HOR or _VER groups.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Horizontal")]
        public string LAST_ORIENTATION {
            get {
                return ((string)(this["LAST_ORIENTATION"]));
            }
            set {
                this["LAST_ORIENTATION"] = value;
            }
        }
        
        /// <summary>
        /// Splitter positions per orientation, 0 until written. Like the other LAST_ values, they
        /// are plain ints with no range check.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int LAST_SPLITTER_POS_HOR {
            get {
                return ((int)(this["LAST_SPLITTER_POS_HOR"]));
            }
            set {
                this["LAST_SPLITTER_POS_HOR"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int LAST_SPLITTER_POS_VER {
            get {
                return ((int)(this["LAST_SPLITTER_POS_VER"]));
            }
            set {
                this["LAST_SPLITTER_POS_VER"] = value;
            }
        }
    }
}
