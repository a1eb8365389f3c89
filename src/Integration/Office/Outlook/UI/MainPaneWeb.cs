/*
 * Shows the web app inside a pane and gives its scripts an object graph for reading and changing
 * the current item. The constructor wires the navigation handlers, starts loading AppUri and
 * starts a three-second timer. Whichever comes first, the first completed navigation or the timer,
 * disposes the timer; only the timer path hides the browser and shows the button. A non-https
 * navigation also stops loading and turns the button into Retry, which loads AppUri again.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Newtonsoft.Json;
using System.Timers;

namespace Pellavan.Integration.Office.Outlook.UI
{
    [ComVisible(true), Guid("3b1617ee-7bc5-4762-a4aa-70bacd7ffd0d"),
        ProgId("Pellavan.MSO.CTP")]
    public class MainPaneWeb : BasePane
    {
        private System.Timers.Timer timer;
        private bool isNavigating;

        private Uri AppUri = new Uri("https://app.example/pellavan.mso/app/app.html");
        internal AppContext _Context;

        private Browser browser;
        private System.Windows.Forms.Button btnStop;
        private System.ComponentModel.IContainer components = null;
        
        public MainPaneWeb()
        {
            InitializeComponent();
            // Must follow InitializeComponent, which creates the browser; page scripts reach this
            // object as window.external.
            browser.ObjectForScripting = BuildOfficeAPI();

            browser.Navigating += browser_Navigating;
            browser.Navigated += browser_Navigated;

            showBrowser(true);
            navigateBrowser(true);

            timer = new System.Timers.Timer(3000);
            timer.Elapsed += timer_Elapsed;
            // Elapsed changes the controls, so it is raised on the pane's own thread.
            timer.SynchronizingObject = this;
            timer.Start();
        }

        void timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            this.showBrowser(false);
            this.clearTimer();
        }

        /// <summary>
        /// Only navigations up to the first https one are checked, because this handler then
        /// unsubscribes itself. A non-https URL hides the browser, stops loading and leaves
        /// isNavigating false so that Retry works.
        /// </summary>
        void browser_Navigating(object sender, WebBrowserNavigatingEventArgs e)
        {
            if(!e.Url.ToString().StartsWith("https://")) {
                this.showBrowser(false);
                this.navigateBrowser(false);
            } else {
                this.showBrowser(true);
                this.browser.Navigating -= this.browser_Navigating;
            }
        }

        /// <summary>
        /// Runs once because it unsubscribes itself; clearing the timer keeps the fallback from
        /// hiding a page that has already arrived.
        /// </summary>
        void browser_Navigated(object sender, WebBrowserNavigatedEventArgs e)
        {
            this.browser.Navigated -= this.browser_Navigated;
            this.clearTimer();
        }

        private void navigateBrowser(bool navigate)
        {
            if (navigate)
            {
                browser.Navigate(AppUri);
                this.btnStop.Text = "Loading...";
            }
            else
            {
                browser.Stop();
                this.btnStop.Text = "Retry";
            }

            this.isNavigating = navigate;
        }

        private void showBrowser(bool show)
        {
            this.browser.Visible = show;
            this.btnStop.Visible = !show;
        }

        /// <summary>
        /// The null check lets the timer and the Navigated handler both call this in either order;
        /// only the first call stops and disposes the timer.
        /// </summary>
        private void clearTimer()
        {
            if(this.timer != null) {
                this.timer.Stop();
                this.timer.Dispose();
                this.timer = null;
            }
        }

        /// <summary>
        /// Loads AppUri again only when isNavigating is false, the state that
        /// navigateBrowser(false) leaves.
        /// </summary>
        private void btnStop_Click(object sender, EventArgs e)
        {
            if (isNavigating)
            {
            }
            else
            {
                this.navigateBrowser(true);
            }
        }

        /// <summary>
        /// The script objects read _Context through their host at call time, so Bind may come after
        /// construction but must precede any script call, or those calls throw
        /// NullReferenceException.
        /// </summary>
        public void Bind(AppContext context)
        {
            _Context = context;
        }

        /// <summary>
        /// The item objects hold this pane rather than the context itself, which is why a later
        /// Bind still takes effect; the diagnostics, requirements and roaming settings objects get
        /// no host.
        /// </summary>
        private OfficeImpl BuildOfficeAPI()
        {
            return new OfficeImpl()
            {
                context = new OfficeContext()
                {
                    mailbox = new OfficeMailbox()
                    {
                        diagnostics = new OfficeDiagnostics()
                        {
                            hostVersion = "1.0"
                        },
                        item = new OfficeItem()
                        {
                            body = new OfficeItemBody()
                            {
                                host = this
                            },
                            subject = new OfficeItemSubject()
                            {
                                host = this
                            },
                            requiredAttendees = new OfficeItemAttendees()
                            {
                                host = this
                            }
                        }
                    },
                    requirements = new OfficeRequirements(),
                    roamingSettings = new RoamingSettings()
                }
            };
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.browser = new Pellavan.Integration.Office.Outlook.UI.Browser();
            this.btnStop = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // browser
            // 
            this.browser.Dock = System.Windows.Forms.DockStyle.Fill;
            this.browser.Location = new System.Drawing.Point(0, 0);
            this.browser.MinimumSize = new System.Drawing.Size(20, 20);
            this.browser.Name = "browser";
            this.browser.ScriptErrorsSuppressed = true;
            this.browser.Size = new System.Drawing.Size(296, 487);
            this.browser.TabIndex = 0;
            this.browser.WebBrowserShortcutsEnabled = false;
            // 
            // btnStop
            // 
            this.btnStop.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.btnStop.Location = new System.Drawing.Point(110, 232);
            this.btnStop.Name = "btnStop";
            this.btnStop.Size = new System.Drawing.Size(76, 23);
            this.btnStop.TabIndex = 1;
            this.btnStop.Text = "Stop";
            this.btnStop.UseVisualStyleBackColor = true;
            this.btnStop.Click += new System.EventHandler(this.btnStop_Click);
            // 
            // MainPaneWeb
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnStop);
            this.Controls.Add(this.browser);
            this.Name = "MainPaneWeb";
            this.Size = new System.Drawing.Size(296, 487);
            this.ResumeLayout(false);

        }

        #endregion
    }

}
