/*
 * Builds a GTK login form and signs a user in against the server's login handler in three ways:
 * with a typed email and password, with an authentication string saved from an earlier login
 * (AutoLogin), or through a third-party flow that opens a local TCP listener and waits for a
 * command carrying encrypted credentials. Each path sends an HTTP request from a background thread
 * and parses the reply into the shared loginResult field. It then hands the UI work back to the
 * GTK thread with Application.Invoke. A successful login raises LoginSucceedCreateUserEvent with
 * the parsed reply. A failed one re-enables the form and shows a red status message.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading;
using System.Net.Sockets;
using System.Text;
using System.Security.Cryptography;

using Gtk;
using Gdk;

using ValteLio.Properties;
using ValteLio.Classes;

using VelvoLiaLibs.Classes;
using VelvoLiaLibs.Enums;
using VelvoLiaLibs.Tools;

namespace ValteLio.Controls
{
    /// <summary>
    /// A Gtk.Bin whose single child is the vertical box built in Build. The owner must assign
    /// LoginSucceedCreateUserEvent before a login can complete, and must show the control itself,
    /// because Build hides it.
    /// </summary>
    [System.ComponentModel.ToolboxItem(true)]
    public class LoginControl : Gtk.Bin
    {
        private Gtk.VBox verticalBox;
        private Gtk.Label lblTitle;
        private Gtk.Button btn3rdPartyLogin;
        private Gtk.Table tableBox;
        private Gtk.Button btnLogin;
        private Gtk.CheckButton chkRememberMe;
        private Gtk.Entry inputEmail;
        private Gtk.Entry inputPassword;
        private Gtk.Label lblEmail;
        private Gtk.Label lblPassword;
        private Gtk.Label lblStatus;
        private Gtk.HBox hbox1;
        private Gtk.EventBox eventboxNewAccount;
        private Gtk.Label lblNewAccount;
        private Gtk.Alignment alignment1;
        private Gtk.HBox hbox2;
        private Gtk.EventBox eventboxForgotPwd;
        private Gtk.Label lblForgotPassword;
        private Gtk.Alignment alignment2;

        /// <summary>
        /// Read from settings in the constructor and in Reset. AutoLogin only runs when this is
        /// true.
        /// </summary>
        private bool isRememberMe = false;
        /// <summary>
        /// Holds the stored authentication string. It is loaded only in initializeUI, so AutoLogin
        /// sends whatever value was saved when the control was built, even if a later login in the
        /// same session saves a new one.
        /// </summary>
        private string strAuthenticationString = "";

        //_________________________________________________________________________________
        // Delegates
        public LoginSucceedCreateUserDeleate LoginSucceedCreateUserEvent;
        /// <summary>
        /// Set in initializeHandlers to handlerInvokeLoginUI. Client threads call it directly, so
        /// the handler runs on the thread of the TCP connection, not on the GTK thread.
        /// </summary>
        public DelegateInvokeLoginUI delegateInvokeLoginUI;

        // CONSTRUCTOR
        public LoginControl(){
            // This is read before Build so the flag is ready. initializeUI still sets the checkbox
            // from the same setting afterwards.
            isRememberMe = ValteLio.Properties.Settings.Default.USER_REMEMBERME;
            
            // The order matters. initializeUI and initializeHandlers touch widgets that only exist
            // once Build has created them.
            this.Build();
            initializeUI();
            initializeHandlers();
        }

        //============================================================================================
        // Layout
        //--------------------------------------------------------------------------------------------
        protected virtual void Build()
        {
            Stetic.Gui.Initialize(this);
            Stetic.BinContainer.Attach(this);
            this.Name = "ValteLio.Controls.LoginControl";

            // vertical container
            this.verticalBox = new Gtk.VBox();
            this.verticalBox.CanDefault = true;
            this.verticalBox.Name = "verticalBox";
            this.verticalBox.Spacing = 6;
            this.verticalBox.BorderWidth = 3;

            // title
            this.lblTitle = new Gtk.Label();
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Xpad = 10;
            this.lblTitle.Xalign = 0F;
            this.verticalBox.Add(this.lblTitle);
            Gtk.Box.BoxChild w1 = (Gtk.Box.BoxChild)this.verticalBox[this.lblTitle];
            w1.Position = 0;
            w1.Expand = false;
            w1.Fill = false;

            // third party login button
            this.btn3rdPartyLogin = new Gtk.Button();
            this.btn3rdPartyLogin.CanFocus = true;
            this.btn3rdPartyLogin.Name = "btn3rdPartyLogin";
            this.btn3rdPartyLogin.UseUnderline = true;
            this.btn3rdPartyLogin.FocusOnClick = false;
            this.btn3rdPartyLogin.Label = Mono.Unix.Catalog.GetString("Login with Facebook or Google");
            this.verticalBox.Add(this.btn3rdPartyLogin);
            Gtk.Box.BoxChild w2 = (Gtk.Box.BoxChild)this.verticalBox[this.btn3rdPartyLogin];
            w2.Position = 1;
            w2.Expand = false;
            w2.Fill = false;

            // form table
            this.tableBox = new Gtk.Table(3, 3, false);
            this.tableBox.Name = "tableBox";
            this.tableBox.RowSpacing = 6;
            this.tableBox.ColumnSpacing = 6;

            // The 3x3 table puts the labels in column 0, the entries and checkbox in column 1, and
            // the login button in column 2. Attach values that are left unset keep their defaults,
            // which puts a child in the first row or column.
            this.btnLogin = new Gtk.Button();
            this.btnLogin.CanDefault = true;
            this.btnLogin.CanFocus = true;
            this.btnLogin.Name = "btnLogin";
            this.btnLogin.UseUnderline = true;
            this.btnLogin.FocusOnClick = false;
            this.btnLogin.Label = "Login";
            this.tableBox.Add(this.btnLogin);
            Gtk.Table.TableChild w3 = (Gtk.Table.TableChild)this.tableBox[this.btnLogin];
            // No top or bottom attach is set, so the button sits in row 0, beside the email entry.
            w3.LeftAttach = 2;
            w3.RightAttach = 3;
            w3.XPadding = 3;
            w3.XOptions = Gtk.AttachOptions.Fill;
            w3.YOptions = Gtk.AttachOptions.Fill;

            this.chkRememberMe = new Gtk.CheckButton();
            this.chkRememberMe.CanFocus = true;
            this.chkRememberMe.Name = "chkRememberMe";
            this.chkRememberMe.Label = Mono.Unix.Catalog.GetString("Remember Me");
            // This default is replaced in initializeUI by the USER_REMEMBERME setting.
            this.chkRememberMe.Active = true;
            this.chkRememberMe.DrawIndicator = true;
            this.chkRememberMe.UseUnderline = true;
            this.tableBox.Add(this.chkRememberMe);
            Gtk.Table.TableChild w4 = (Gtk.Table.TableChild)this.tableBox[this.chkRememberMe];
            w4.TopAttach = 2;
            w4.BottomAttach = 3;
            w4.LeftAttach = 1;
            w4.RightAttach = 2;
            w4.XOptions = Gtk.AttachOptions.Fill;
            w4.YOptions = Gtk.AttachOptions.Fill;

            this.inputEmail = new Gtk.Entry();
            this.inputEmail.CanFocus = true;
            this.inputEmail.Name = "inputEmail";
            this.inputEmail.IsEditable = true;
            this.inputEmail.InvisibleChar = '●';
            this.tableBox.Add(this.inputEmail);
            Gtk.Table.TableChild w5 = (Gtk.Table.TableChild)this.tableBox[this.inputEmail];
            w5.LeftAttach = 1;
            w5.RightAttach = 2;
            w5.YOptions = Gtk.AttachOptions.Fill;

            this.inputPassword = new Gtk.Entry();
            this.inputPassword.CanFocus = true;
            this.inputPassword.Name = "inputPassword";
            this.inputPassword.IsEditable = true;
            // Visibility false makes the entry show InvisibleChar for each typed character.
            this.inputPassword.Visibility = false;
            this.inputPassword.InvisibleChar = '●';
            this.tableBox.Add(this.inputPassword);
            Gtk.Table.TableChild w6 = (Gtk.Table.TableChild)this.tableBox[this.inputPassword];
            w6.TopAttach = 1;
            w6.BottomAttach = 2;
            w6.LeftAttach = 1;
            w6.RightAttach = 2;
            w6.XOptions = Gtk.AttachOptions.Fill;
            w6.YOptions = Gtk.AttachOptions.Fill;

            this.lblEmail = new Gtk.Label();
            this.lblEmail.Name = "lblEmail";
            this.lblEmail.Xpad = 10;
            this.lblEmail.Xalign = 0F;
            this.lblEmail.LabelProp = Mono.Unix.Catalog.GetString("Email:");
            this.tableBox.Add(this.lblEmail);
            Gtk.Table.TableChild w7 = (Gtk.Table.TableChild)this.tableBox[this.lblEmail];
            // Neither attach is set, so the email label takes cell (0,0).
            w7.XOptions = Gtk.AttachOptions.Fill;
            w7.YOptions = Gtk.AttachOptions.Fill;

            this.lblPassword = new Gtk.Label();
            this.lblPassword.Name = "lblPassword";
            this.lblPassword.Xpad = 10;
            this.lblPassword.Xalign = 0F;
            this.lblPassword.LabelProp = Mono.Unix.Catalog.GetString("Password:");
            this.tableBox.Add(this.lblPassword);
            Gtk.Table.TableChild w8 = (Gtk.Table.TableChild)this.tableBox[this.lblPassword];
            w8.TopAttach = 1;
            w8.BottomAttach = 2;
            w8.XOptions = Gtk.AttachOptions.Fill;
            w8.YOptions = Gtk.AttachOptions.Fill;

            this.verticalBox.Add(this.tableBox);
            Gtk.Box.BoxChild w9 = (Gtk.Box.BoxChild)this.verticalBox[this.tableBox];
            w9.Position = 2;
            w9.Expand = false;
            w9.Fill = false;

            // status
            this.lblStatus = new Gtk.Label();
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Xpad = 10;
            this.lblStatus.Ypad = 3;
            this.lblStatus.Xalign = 0F;
            this.verticalBox.Add(this.lblStatus);
            Gtk.Box.BoxChild w10 = (Gtk.Box.BoxChild)this.verticalBox[this.lblStatus];
            w10.Position = 3;
            w10.Expand = false;
            w10.Fill = false;

            // new account link
            this.hbox1 = new Gtk.HBox();
            this.hbox1.Name = "hbox1";
            this.hbox1.Spacing = 6;

            this.eventboxNewAccount = new Gtk.EventBox();
            this.eventboxNewAccount.Name = "eventboxNewAccount";

            this.lblNewAccount = new Gtk.Label();
            this.lblNewAccount.Name = "lblNewAccount";
            this.lblNewAccount.Xpad = 10;
            this.lblNewAccount.Ypad = 3;
            this.lblNewAccount.Xalign = 0F;
            this.lblNewAccount.UseMarkup = true;
            this.eventboxNewAccount.Add(this.lblNewAccount);
            this.hbox1.Add(this.eventboxNewAccount);
            Gtk.Box.BoxChild w11 = (Gtk.Box.BoxChild)this.hbox1[this.eventboxNewAccount];
            w11.Position = 0;
            w11.Expand = false;
            w11.Fill = false;

            this.alignment1 = new Gtk.Alignment(0.5F, 0.5F, 1F, 1F);
            this.alignment1.Name = "alignment1";
            this.hbox1.Add(this.alignment1);
            Gtk.Box.BoxChild w12 = (Gtk.Box.BoxChild)this.hbox1[this.alignment1];
            w12.Position = 1;

            this.verticalBox.Add(this.hbox1);
            Gtk.Box.BoxChild w13 = (Gtk.Box.BoxChild)this.verticalBox[this.hbox1];
            w13.Position = 4;
            w13.Expand = false;
            w13.Fill = false;

            // forgot password link
            this.hbox2 = new Gtk.HBox();
            this.hbox2.Name = "hbox2";
            this.hbox2.Spacing = 6;

            this.eventboxForgotPwd = new Gtk.EventBox();
            this.eventboxForgotPwd.Name = "eventboxForgotPwd";

            this.lblForgotPassword = new Gtk.Label();
            this.lblForgotPassword.Name = "lblForgotPassword";
            this.lblForgotPassword.Xpad = 10;
            this.lblForgotPassword.Ypad = 3;
            this.lblForgotPassword.Xalign = 0F;
            this.lblForgotPassword.UseMarkup = true;
            this.eventboxForgotPwd.Add(this.lblForgotPassword);
            this.hbox2.Add(this.eventboxForgotPwd);
            Gtk.Box.BoxChild w14 = (Gtk.Box.BoxChild)this.hbox2[this.eventboxForgotPwd];
            w14.Position = 0;
            w14.Expand = false;
            w14.Fill = false;

            this.alignment2 = new Gtk.Alignment(0.5F, 0.5F, 1F, 1F);
            this.alignment2.Name = "alignment2";
            this.hbox2.Add(this.alignment2);
            Gtk.Box.BoxChild w15 = (Gtk.Box.BoxChild)this.hbox2[this.alignment2];
            w15.Position = 1;

            this.verticalBox.Add(this.hbox2);
            Gtk.Box.BoxChild w16 = (Gtk.Box.BoxChild)this.verticalBox[this.hbox2];
            w16.Position = 5;
            w16.Expand = false;
            w16.Fill = false;

            // The children are shown with ShowAll, but the control itself is hidden, so nothing
            // appears until the owner shows this widget.
            this.Add(this.verticalBox);
            if (this.Child != null)
                this.Child.ShowAll();
            this.Hide();

            // Only the third-party button is wired here. The other handlers are attached in
            // initializeHandlers.
            this.btn3rdPartyLogin.Clicked += new System.EventHandler(this.btn3rdParty_Click);
        }

        //============================================================================================
        // Initializers
        //--------------------------------------------------------------------------------------------
        private void initializeUI()
        {
            lblTitle.ModifyFont(new Pango.FontDescription(){
                Weight = Pango.Weight.Bold
            });

            lblTitle.SetPadding(10,5);
            lblTitle.Text = "Login to CiteReady";
            // The last remembered email pre-fills the field. Reset clears it again when
            // remember-me is off.
            inputEmail.Text = ValteLio.Properties.Settings.Default.LAST_LOGIN_EMAIL;
            
            chkRememberMe.Active = ValteLio.Properties.Settings.Default.USER_REMEMBERME;

            // This value is used as the authstr parameter in bgWorkerLoginAuth_DoWork.
            strAuthenticationString = ValteLio.Properties.Settings.Default.USER_AUTHENTICATION;

            // default focus
            tableBox.FocusChain = new Gtk.Widget[]{inputEmail, inputPassword, chkRememberMe,btnLogin};
            // The focus chain limits Tab movement inside the table to email, password, checkbox
            // and then the login button, in that order.
            inputEmail.HasFocus = true;
            
            // The labels use Pango markup to look like links. Clicks reach them through the
            // surrounding event boxes, because a plain label has no window of its own to receive
            // button presses.
            lblForgotPassword.Markup = "<span foreground=\"blue\" underline=\"single\">" + "Forgot your password?" + "</span>";
            lblNewAccount.Markup = "<span foreground=\"blue\" underline=\"single\">" + "Create a new CiteReady account" + "</span>";
        }

        //--------------------------------------------------------------------------------------------
        private void initializeHandlers()
        {
            btnLogin.Clicked += btnLogin_Clicked;

            // Pressing Enter in either entry starts the same login as the button.
            inputEmail.Activated += btnLogin_Clicked;
            inputPassword.Activated += btnLogin_Clicked;

            // Enter pressed anywhere in the control also runs btnLogin_Clicked. The null sender
            // and args are harmless because the handler ignores them.
            this.KeyPressEvent += keyPressEvent_Handler;
            eventboxForgotPwd.ButtonPressEvent += new ButtonPressEventHandler (eventboxForgotPwd_OnPressed);
            eventboxNewAccount.ButtonPressEvent += new ButtonPressEventHandler (eventboxNewAccount_OnPressed);
 
            // This delegate has to exist before any TCP client connects, since handlerClientComm
            // calls it with no null check of its own.
            delegateInvokeLoginUI = new DelegateInvokeLoginUI(handlerInvokeLoginUI);
        }

		/// <summary>
		/// This is written by the login worker threads and by handlerGetURL, and read by the
		/// completion handlers. Each writer nulls it first, so a failed request leaves null and
		/// that reads as not authenticated.
		/// </summary>
		private Dictionary<string, string> loginResult;

	    /// <summary>
	    /// Created on every third-party click. The listener is started and accepted on
	    /// listenThread, and stopped by DestroyTcpComm or by the next click.
	    /// </summary>
	    private TcpListener tcpListener;
	    /// <summary>
	    /// These name the connection that responseTCP writes to and closes. handlerInvokeLoginUI
	    /// sets them each time a command arrives, so the most recent client wins.
	    /// </summary>
	    private TcpClient currentTcpClient;
        private NetworkStream currentNetWorkStream;
        private Thread listenThread;

        //============================================================================================
        private void setFormEnabled(bool bEnabled)
        {
	        // The third-party button and the link labels are not included, so they stay usable
	        // while a login is running.
	        inputPassword.Sensitive = bEnabled;
	        inputEmail.Sensitive = bEnabled;
	        chkRememberMe.Sensitive = bEnabled;
	        btnLogin.Sensitive = bEnabled;
        }

        //--------------------------------------------------------------------------------------------
        private void loginError(string error)
        {
	        // Every failure path ends here. It shows the message in red and turns the form back
	        // on, so the user can try again.
	        lblStatus.Text = error;
	        lblStatus.ModifyFg(StateType.Normal, new Gdk.Color(200, 1, 1));
	        setFormEnabled(true);
        }

        //============================================================================================
        // TCP/IP 
        //--------------------------------------------------------------------------------------------
        private void initializeTCPServer()
        {
            try{
                // A listener from an earlier click is stopped, so that this one can take the port.
                if (tcpListener != null)
                    tcpListener.Stop();
                // The address and port both come from settings. An address that IPAddress.Parse
                // rejects throws, and the empty catch then leaves no listener thread running.
                tcpListener = new TcpListener(IPAddress.Parse(ValteLio.Properties.Settings.Default.DEFAULT_SOCKET_IP),
                                                                ValteLio.Properties.Settings.Default.LOGIN_SOCKET_PORT);
                                                                
                // The timeouts are set on the listening socket. Start is not called here;
                // listenForClients calls it on the new thread.
                tcpListener.Server.ReceiveTimeout = ValteLio.Properties.Settings.Default.TCPSERVER_CONN_TIME_OUT;
                tcpListener.Server.SendTimeout = ValteLio.Properties.Settings.Default.TCPSERVER_CONN_TIME_OUT;
                
                // Accepting happens on its own thread, because AcceptTcpClient blocks and the GTK
                // thread must stay responsive.
                listenThread = new Thread(new ThreadStart(listenForClients));
                listenThread.Start();
            }
            catch{

            }
        }

		//============================================================================================
		// UI Events
        //--------------------------------------------------------------------------------------------
	    public void Reset()
	    {
		    // The password is always cleared. The email is kept only when remember-me is saved as
		    // on.
		    inputPassword.Text = "";
		    isRememberMe = ValteLio.Properties.Settings.Default.USER_REMEMBERME;
		    chkRememberMe.Active = ValteLio.Properties.Settings.Default.USER_REMEMBERME;
		    if (!ValteLio.Properties.Settings.Default.USER_REMEMBERME)
			    inputEmail.Text = "";
		    setFormEnabled(true);
	    }
        //--------------------------------------------------------------------------------------------
        public void AutoLogin()
        {
            // Both the saved flag and a non-empty stored string are required. Otherwise the call
            // does nothing and the user logs in manually.
            if (isRememberMe && strAuthenticationString != ""){
				lblStatus.Text = "";
				// This fills the password box with placeholder text so it shows masked characters.
				// The value is never sent, because bgWorkerLoginAuth_DoWork uses only
				// strAuthenticationString.
				inputPassword.Text = "password";
				setFormEnabled(false);
				
 				// The HTTP request runs on a worker thread. The form stays disabled until
 				// bgWorkerLoginAuth_RunWorkerCompleted either raises the success event or calls
 				// loginError.
 				BackgroundWorker bgWorker = new BackgroundWorker();
                bgWorker.DoWork +=  new DoWorkEventHandler(bgWorkerLoginAuth_DoWork);
                bgWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler (bgWorkerLoginAuth_RunWorkerCompleted);
			    bgWorker.RunWorkerAsync();
			}
        }

        //--------------------------------------------------------------------------------------------
        public void MakeLabelClickable()
        {
            try{
                // GdkWindow is null until the event box is realized, so this only has an effect
                // after the control has been shown. An earlier call throws, and the exception is
                // swallowed.
                eventboxForgotPwd.GdkWindow.Cursor = new Gdk.Cursor(Gdk.CursorType.Hand1);
                eventboxNewAccount.GdkWindow.Cursor = new Gdk.Cursor(Gdk.CursorType.Hand2);
            }
            catch{}
        }

        //--------------------------------------------------------------------------------------------
        public void ThirdPartyButton(bool bEnable){
            try{
                // Any exception from changing visibility is swallowed.
                btn3rdPartyLogin.Visible = bEnable;
            }catch{}
        }

		//============================================================================================
		// Event handlers
	    //--------------------------------------------------------------------------------------------
	    private void eventboxForgotPwd_OnPressed(object sender, ButtonPressEventArgs e)
	    {
		    try{
			    // The URL is built from the root server and a settings path and passed to the
			    // worker. CommonTools.ExecuteApplication therefore runs off the GTK thread.
			    BackgroundWorker bgWorker = new BackgroundWorker();
			    bgWorker.DoWork += new DoWorkEventHandler(bgGoToURL_DoWork);
			    bgWorker.RunWorkerAsync(ValteLio.Properties.Settings.Default.URL_ROOTSERVER
										+ ValteLio.Properties.Settings.Default.URI_FORGOTPASSWORD);
		    }catch{}
	    }
	    //--------------------------------------------------------------------------------------------
	    private void eventboxNewAccount_OnPressed(object sender, ButtonPressEventArgs e)
	    {
            try{
			    BackgroundWorker bgWorker = new BackgroundWorker();
			    bgWorker.DoWork += new DoWorkEventHandler(bgGoToURL_DoWork);
                Console.WriteLine(ValteLio.Properties.Settings.Default.URL_ROOTSERVER
										+ ValteLio.Properties.Settings.Default.URI_REGISTER);
			    bgWorker.RunWorkerAsync(ValteLio.Properties.Settings.Default.URL_ROOTSERVER
										+ ValteLio.Properties.Settings.Default.URI_REGISTER);
		    }catch{}
	    }
	    //--------------------------------------------------------------------------------------------
	    private void bgGoToURL_DoWork(object sender,	DoWorkEventArgs e)
	    {
		    // Both link handlers share this worker. The argument is the full URL string passed to
		    // RunWorkerAsync.
		    string URL = (string)e.Argument;
		    CommonTools.ExecuteApplication(URL);
	    }
	    //--------------------------------------------------------------------------------------------
	    private void keyPressEvent_Handler(object sender, KeyPressEventArgs e)
	    {
		    // Only Return and keypad Enter trigger a login. All other keys pass through untouched.
		    if (e.Event.Key == Gdk.Key.KP_Enter || e.Event.Key == Gdk.Key.Return)
			    btnLogin_Clicked(null, null);
	    }
	    //--------------------------------------------------------------------------------------------
	    private void btnLogin_Clicked(object sender, EventArgs e)
	    {
            try
            {
                lblStatus.Text = "";
                // The form is disabled before validation. Each rejected input goes through
                // loginError, which enables it again.
                setFormEnabled(false);

                string strEmail = inputEmail.Text.ToLower().Trim();
                inputEmail.Text = strEmail;

                string strPassword = inputPassword.Text;

                if (!System.Text.RegularExpressions.Regex.Match(strEmail, @"^[a-zA-Z0-9\._\-\+]+@([a-zA-Z0-9\.\-]+\.)+[a-zA-Z0-9\.\-]+$").Success)
                {
                    loginError("You have entered an invalid email");
                    inputEmail.GrabFocus();
                    return;
                }
                if (strPassword.Length == 0)
                {
                    loginError("You need to enter a password");
                    inputPassword.GrabFocus();
                    return;
                }
                // The pattern is anchored only at the start, so only the first character is
                // checked. "a€" passes and "€a" fails.
                if (!System.Text.RegularExpressions.Regex.Match(strPassword, @"^[a-zA-Z0-9\!@#$%^&*()_+]").Success)
                {
                    loginError("You need to enter a valid password");
                    inputPassword.GrabFocus();
                    return;
                }

                // Email and password go to the worker in a dictionary, so the worker never reads
                // the widgets from its own thread.
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters["Email"] = strEmail;
                parameters["Password"] = strPassword;

                BackgroundWorker bgWorker = new BackgroundWorker();
                bgWorker.DoWork += new DoWorkEventHandler(bgWorkerLogin_DoWork);
                bgWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgWorkerLogin_RunWorkerCompleted);
                bgWorker.RunWorkerAsync(parameters);
            }
            catch
            {

            }
	    }

        //--------------------------------------------------------------------------------------------
        private void bgWorkerLogin_DoWork(object sender, DoWorkEventArgs e)
        {
            // A request that fails leaves no result, not an earlier login's.
            loginResult = null;
            try
            {
                Dictionary<string, object> parameters = e.Argument as Dictionary<string, object>;

                // The casts assume the dictionary built in btnLogin_Clicked. Any other argument
                // throws here and is only logged, which leaves loginResult null.
                string strEmail = parameters["Email"].ToString();
                string strPassword = parameters["Password"].ToString();

                // The email and password are URL-encoded, so characters such as + and & in them
                // survive as values. "from" carries the name of the Desktop device type.
                string url = ValteLio.Properties.Settings.Default.URL_ROOTSERVER
                            + ValteLio.Properties.Settings.Default.URI_LOGINHANDLER
                            + "?op=oauth&email=" + System.Web.HttpUtility.UrlEncode(strEmail)
                            + "&password=" + System.Web.HttpUtility.UrlEncode(strPassword)
                            + "&from=" + VelvoLiaLibs.Enums.DeviceTypes.Desktop.ToString();

                VelvoLiaLibs.Classes.CustomHttpRequest request = new VelvoLiaLibs.Classes.CustomHttpRequest(url);
                String content = request.GetResponse();

                System.Web.Script.Serialization.JavaScriptSerializer serializer = new System.Web.Script.Serialization.JavaScriptSerializer();
                // One leading "(" and one trailing ")" are removed before parsing. For example,
                // ({"Result":"1"}) becomes {"Result":"1"}, which then deserializes to a
                // string-to-string dictionary.
                loginResult = serializer.Deserialize<Dictionary<string, string>>(Regex.Replace(content, @"^\(|\)$", ""));
            }
            catch(Exception ex)
            {
                Console.WriteLine(ex);
            }
            return;
		}
        private void bgWorkerLogin_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // BackgroundWorker runs this on a pool thread here: the form is read and changed on the GTK thread.
            Application.Invoke(delegate {
                try{
                    bool bAuthenticated = false;
                    // Only the exact string "1" under "Result" counts as success. A missing key, a
                    // null result or any other value is treated as a failure.
                    if (loginResult != null && loginResult.ContainsKey("Result"))
                        bAuthenticated = (loginResult["Result"] == "1");
                    
                    if (bAuthenticated)
                    {
                        // Upgrade reloads the settings, so it comes before the new values are set.
                        if (GlobalVars.OpertatingSystem != VelvoLiaLibs.Enums.OperatingSystem.MAC)
                            ValteLio.Properties.Settings.Default.Upgrade();

                        // When the box is checked, the email, the "Authentication" value and the
                        // "ServerAddress" value are stored, and both keys must be in the reply.
                        // When it is unchecked, only the flag is cleared and earlier stored values
                        // stay.
                        if (chkRememberMe.Active)
                        {
                            ValteLio.Properties.Settings.Default.USER_REMEMBERME = true;
                            ValteLio.Properties.Settings.Default.LAST_LOGIN_EMAIL = inputEmail.Text;
                            ValteLio.Properties.Settings.Default.USER_AUTHENTICATION = loginResult["Authentication"];
                            ValteLio.Properties.Settings.Default.SERVER_ADDRESS = loginResult["ServerAddress"];
                        }
                        else
                            ValteLio.Properties.Settings.Default.USER_REMEMBERME = false;

                        // Settings are saved before the event is raised, so a handler that reads
                        // them sees the new values.
                        ValteLio.Properties.Settings.Default.Save();
                        // On success the form stays disabled. The event receives the whole parsed
                        // reply.
                        LoginSucceedCreateUserEvent(loginResult);
                    }
                    else
                    {
                        // Focus returns to the password box, since a wrong password is the usual
                        // retry.
                        loginError("Invalid Email / Password");
                        inputPassword.GrabFocus();
                    }
                }catch(Exception ex){
                    Console.WriteLine(ex.ToString());
                }
            });
        }

        //--------------------------------------------------------------------------------------------
        private void bgWorkerLoginAuth_DoWork(object sender, DoWorkEventArgs e)
        {
            loginResult = null;
            try{
                // The saved authentication string is sent as the authstr parameter with
                // op=oauthalt, so the user does not have to type a password.
                string url = ValteLio.Properties.Settings.Default.URL_ROOTSERVER
                            + ValteLio.Properties.Settings.Default.URI_LOGINHANDLER
                            + "?op=oauthalt&authstr=" + strAuthenticationString;

                VelvoLiaLibs.Classes.CustomHttpRequest request = new VelvoLiaLibs.Classes.CustomHttpRequest(url);
                string res = request.GetResponse();

                System.Web.Script.Serialization.JavaScriptSerializer serializer = new System.Web.Script.Serialization.JavaScriptSerializer();
                loginResult = serializer.Deserialize<Dictionary<string, string>>(Regex.Replace(res, @"^\(|\)$", ""));
            }
            catch{
            }
        }

        private void bgWorkerLoginAuth_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // BackgroundWorker runs this on a pool thread here: the form is changed on the GTK thread.
            Application.Invoke(delegate {
                try{
                    bool bAuthenticated = false;
                    if (loginResult != null && loginResult.ContainsKey("Result"))
                        bAuthenticated = loginResult["Result"] == "1";
                    
                    // Any exception, including an unassigned success event, is swallowed here. The
                    // form then stays disabled.
                    if (bAuthenticated)
                        LoginSucceedCreateUserEvent(loginResult);
                    else
                        loginError("Invalid Email / Password");
                }
                catch{

                }
            });
        }
        //--------------------------------------------------------------------------------------------
        protected void btn3rdParty_Click (object sender, EventArgs e)
        {
            try{
                // The listener is set up before the sign-in page and the helper program are
                // launched. Its port is opened on listenThread, asynchronously.
                initializeTCPServer();
                CommonTools.ExecuteApplication("https://root.service.example/pro/login.aspx?from=citetool&action=clrauth");
                // A relative path, so it resolves against the process's current working directory.
                CommonTools.ExecuteApplication("./files/GetURL");
            }
            catch(Exception ){
                Console.Write("error");    
            }
	    }
        
        //============================================================================================
        // TCP Server
        //--------------------------------------------------------------------------------------------
        private void listenForClients()
	    {
		    try {
                // Start runs on this thread. Any exception here or from Accept, such as after Stop
                // or Abort, ends the loop silently.
                tcpListener.Start();
		        while(true)
  		        {
  			        // Each accepted connection gets its own thread, so a slow client does not
  			        // block further accepts.
  			        TcpClient client = tcpListener.AcceptTcpClient();
  			        Thread clientThread = new Thread(new ParameterizedThreadStart(handlerClientComm));
  			        clientThread.Start(client);
  		        }
		    }
		    catch {
		    }
        }

        //--------------------------------------------------------------------------------------------
        private void handlerClientComm(object client)
        {
            try {
                TcpClient tcpClient = (TcpClient)client;
                NetworkStream stream = tcpClient.GetStream();
                
                // Each Read takes at most DEFAULT_MESSAGE_LENGTH bytes. A message longer than that
                // is decoded in separate pieces.
                Byte[] bytes = new Byte[ValteLio.Properties.Settings.Default.DEFAULT_MESSAGE_LENGTH];
                
                while ((true)){
                    int i= 0;
                    // A read error ends the loop, and so does a return of 0, which means the peer
                    // closed the connection. Both paths reach tcpClient.Close.
                    try{
                          // Loop to receive all the data sent by the client.
                        i = stream.Read(bytes, 0, ValteLio.Properties.Settings.Default.DEFAULT_MESSAGE_LENGTH);
                    }
                    catch{
                        break;
                    }
                    if (i == 0)
                        break;
                    UTF8Encoding encodeUTF8 = new UTF8Encoding();
                    string stringMsg = encodeUTF8.GetString(bytes, 0, i);
                    
                    // Only the first brace-delimited span is used, matched non-greedily. For
                    // example, "x{a}{b}" yields "{a}", and a chunk with no braces is ignored.
                    if(Regex.Match(stringMsg, @"\{.*?\}").Success){
                        Match match = Regex.Match(stringMsg, @"\{.*?\}");
                        Commands command = new Commands();
                        command.Parse(match.Value);
                        // This runs synchronously on this client thread, so the next Read waits
                        // until the command has been fully handled.
                        delegateInvokeLoginUI(tcpClient, stream, command);
                    }
                }
                tcpClient.Close();
            }
            catch{
            }
        }

        //--------------------------------------------------------------------------------------------
        private void handlerInvokeLoginUI(TcpClient client, NetworkStream stream, Commands command)
        {
            try{
                // These are stored for responseTCP, which replies to and closes this connection.
                currentTcpClient = client;
                currentNetWorkStream = stream;
                switch(command.Operation){
                    case Operations.GetURL:
                        handlerGetURL(command.Arguments);
                        break;
                }
            }
            catch{
                // A failure anywhere in handling, such as a malformed URL or a decryption error in
                // handlerGetURL, still sends the reply so the client is answered.
                responseTCP("nothing");
            }
        }

        //--------------------------------------------------------------------------------------------
        private void handlerGetURL(object arg){
            bool bAuthenticated = false;
            string strURL = arg.ToString();

            // Takes the text after the first "citeidentity=" and splits it on "&". For
            // "...citeidentity=XYZ&type=facebook" this gives ["XYZ", "type=facebook"]. If the
            // marker or the "&" is missing, the index throws.
            string[] arrstrType = Regex.Split(strURL, @"citeidentity=");
            string[] arrstrType2 = Regex.Split(arrstrType[1], @"&");
            // The decrypted text must contain a "|". The part before it is the email and the part
            // after it is the password; with no "|" the index [1] throws.
            string strCiteDetail = desDecryptBase64(arrstrType2[0]);
            string strEmail = strCiteDetail.Split('|')[0];
            string strPassword = strCiteDetail.Split('|')[1];
            // This keeps the whole second segment, including its "type=" prefix, which is why the
            // Facebook check below compares against "type=facebook".
            string strFrom = arrstrType2[1];

            loginResult = null;
            try{
                string url = ValteLio.Properties.Settings.Default.URL_ROOTSERVER
                            + ValteLio.Properties.Settings.Default.URI_LOGINHANDLER
                            + "?op=oauth&email=" + System.Web.HttpUtility.UrlEncode(strEmail)
                            + "&password=" + System.Web.HttpUtility.UrlEncode(strPassword)
                            + "&from=" + VelvoLiaLibs.Enums.DeviceTypes.Desktop.ToString();

                VelvoLiaLibs.Classes.CustomHttpRequest request = new VelvoLiaLibs.Classes.CustomHttpRequest(url);
                String content = request.GetResponse();

                System.Web.Script.Serialization.JavaScriptSerializer serializer = new System.Web.Script.Serialization.JavaScriptSerializer();
                loginResult = serializer.Deserialize<Dictionary<string, string>>(Regex.Replace(content, @"^\(|\)$", ""));
            }
            catch{
            }
            
            // This runs on the client thread, not through a BackgroundWorker. UI work below is
            // therefore passed to Application.Invoke.
            if (loginResult != null && loginResult.ContainsKey("Result"))
                bAuthenticated = loginResult["Result"] == "1";
            
            if (bAuthenticated){
                DestroyTcpComm();

                // A local copy is captured, so the queued call still gets this reply even if
                // another thread resets loginResult before it runs.
                Dictionary<string, string> succeeded = loginResult;
                Application.Invoke(delegate { LoginSucceedCreateUserEvent(succeeded); });
            }
            else{
                // After a failure the listener stays up, so another attempt on the same port can
                // still arrive.
                Application.Invoke(delegate { loginError("You didn't register by 3rdParty."); });
                if (strFrom.Equals("type=facebook")){
                    CommonTools.ExecuteApplication("http://m.facebook.com");
                }
            }
            // This answers the client whether or not the login succeeded.
            responseTCP("nothing");
        }
        
        //--------------------------------------------------------------------------------------------
        private void responseTCP(string msg)
        {
            try{
                // It needs handlerInvokeLoginUI to have set the connection fields. Before that,
                // currentTcpClient is null and the exception is swallowed.
                if (!currentTcpClient.Connected)
                    return;
                UTF8Encoding encodeUTF8 = new UTF8Encoding();
                byte[] bytes = encodeUTF8.GetBytes(msg);
                currentNetWorkStream.Write(bytes, 0, bytes.Length);
                currentNetWorkStream.Flush();    
                // Closing the stream and client ends the connection. The next Read in
                // handlerClientComm then fails or returns 0, and that loop exits.
                currentNetWorkStream.Close();
                currentTcpClient.Close();
            }
            catch{

            }
        }       
        public void DestroyTcpComm(){
           // This needs initializeTCPServer to have run, because it dereferences listenThread and
           // tcpListener without null checks.
           if(listenThread.IsAlive)
                listenThread.Abort();
            responseTCP("nothing");
            tcpListener.Stop();
        }

        //--------------------------------------------------------------------------------------------
        private string desDecryptBase64(string encrypt)
        {
        
            // DES needs an 8-byte key and an 8-byte IV, so the ASCII string must be exactly 8
            // characters long. The same bytes serve as both key and IV.
            DESCryptoServiceProvider DES = new DESCryptoServiceProvider();
            // Decrypting succeeds only if the sender used the same key and IV.
            byte[] Key = System.Text.Encoding.ASCII.GetBytes("KEY_HERE");
            byte[] IV = System.Text.Encoding.ASCII.GetBytes("KEY_HERE");
            DES.Key = Key;
            DES.IV = IV;
            byte[] buffer = Convert.FromBase64String(encrypt);
            using (MemoryStream ms = new MemoryStream())
            {
                using (CryptoStream cs = new CryptoStream(ms, DES.CreateDecryptor(), CryptoStreamMode.Write))
                {
                    cs.Write(buffer, 0, buffer.Length);
                    // FlushFinalBlock processes the last block and removes the padding. Bytes that
                    // do not form valid padding throw a CryptographicException, which propagates
                    // up to handlerInvokeLoginUI.
                    cs.FlushFinalBlock();

                    // The memory stream is read before the using blocks dispose it. Its bytes are
                    // decoded as UTF-8 into the "email|password" text.
                    return System.Text.Encoding.UTF8.GetString(ms.ToArray());
                }
            }
        }
    }
}
