/*
 * Lets the user start and stop logging to a file through one button and shows how large that file
 * grows. Starting asks for a file name in a save dialog, sets the logging state and watches the
 * file's size; stopping clears the name and disposes the watcher. Each press raises
 * kCmd_LoggingStateChanged, so listeners can read IsLogging and LoggingFileName afterwards.
 * Nothing in this class writes to the file itself; it only tracks the chosen name and reports the
 * size the file reaches.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;

namespace PritaTra
{
    /// <summary>
    /// Encapsulation of the basic logging to file UI. It is kept as a separate
    /// class/component so it can be used in multiple windows.
    /// </summary>
    public class LogToFilePanel : System.Windows.Forms.UserControl
    {
        public LogToFilePanel()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
            mLogging = false;
            mLoggingFileName = string.Empty;
            mLogToWindow = true;
            // The size label stays hidden until logging starts, when it is reset to "0 kb" and
            // shown.
            mLogSizeLabel.Visible = false;
        }


        #region Public Properties

        public bool IsLogging
        {
            get { return mLogging; }
        }

        public string LoggingFileName
        {
            get { return mLoggingFileName; }
        }

        public bool LogToWindow
        {
            get { return mLogToWindow; }
        }

        #endregion //Public Properties

        #region Event Handlers

        protected override void OnPaint(PaintEventArgs args)
        {
            Graphics g = args.Graphics;
            // A light line two pixels above the bottom edge over a dark line one pixel higher
            // draws an etched separator across the full width.
            g.DrawLine(SystemPens.ControlLightLight
                , 0, Height - 2, Width, Height - 2);
            g.DrawLine(SystemPens.ControlDark
                , 0, Height - 3, Width, Height - 3);
        }


        private void StartStopButton_Click(System.Object sender, System.EventArgs args)
        {
            if (!mLogging)
            {
                DialogResult result = mSaveFileDialog.ShowDialog();
                if (result == DialogResult.OK)
                {
                    mLoggingFileName = mSaveFileDialog.FileName;
                    // An empty name re-enters this handler, which reopens the dialog because
                    // mLogging is still false; the return stops the outer call from raising the
                    // event a second time, so the inner call's event is the only one.
                    if (mLoggingFileName == null || mLoggingFileName.Length < 1)
                    {
                        StartStopButton_Click(sender, args);
                        return;
                    }



                    mLogging = true;
                    mStartStopButton.Text = "Stop";
                    mStatusLabel.Text = "Logging to file: " + mLoggingFileName;

                    mLogSizeLabel.Text = "0 kb";
                    mLogSizeLabel.Visible = true;
                    // The watcher covers the file's directory, filtered to this one file name, and
                    // reports only size changes.
                    mFileWatcher = new FileSystemWatcher(Path.GetDirectoryName(mLoggingFileName),
                        Path.GetFileName(mLoggingFileName));
                    mFileWatcher.NotifyFilter = NotifyFilters.Size;
                    mFileWatcher.SynchronizingObject = this;
                    mFileWatcher.Changed += new FileSystemEventHandler(HandleLogFileChanged);
                    mFileWatcher.EnableRaisingEvents = true;
                }
            }
            else
            {
                mLogging = false;
                mLoggingFileName = string.Empty;
                mStartStopButton.Text = "Start";
                mStatusLabel.Text = "Press the \"Start\" button to begin logging to a new file.";
                mLogSizeLabel.Visible = false;
                // Events are turned off before unsubscribing and disposing, so no further size
                // change reaches the handler once the name has been cleared.
                mFileWatcher.EnableRaisingEvents = false;
                mFileWatcher.Changed -= new FileSystemEventHandler(HandleLogFileChanged);
                mFileWatcher.Dispose();
                mFileWatcher = null;
            }

            // This runs after both branches, and also when the dialog is cancelled, in which case
            // the logging state has not changed.
            if (kCmd_LoggingStateChanged != null)
                kCmd_LoggingStateChanged(this, EventArgs.Empty);
        }


        /// <summary>
        /// FileSystemWatcher raises this on a worker thread unless a SynchronizingObject is set,
        /// so the panel is set as one and the label changes on the UI thread.
        /// </summary>
        private void HandleLogFileChanged(System.Object sender, FileSystemEventArgs args)
        {
            try
            {
                FileInfo info = new FileInfo(mLoggingFileName);
                // Integer division rounds down: a 1536-byte file shows "1 kb" and anything under
                // 1024 bytes shows "0 kb".
                mLogSizeLabel.Text = (info.Length / 1024) + " kb";
            }
            catch (Exception)
            {
                // A missing or unreadable file is shown as "0 kb" rather than letting the
                // exception escape the event.
                mLogSizeLabel.Text = "0 kb";
            }
        }

        #endregion //Event Handlers


        #region Methods

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            // A panel closed while logging releases its watcher too.
            if (disposing && mFileWatcher != null)
            {
                mFileWatcher.Dispose();
            }
            base.Dispose(disposing);
        }



        #region Windows Form Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.mStartStopButton = new System.Windows.Forms.Button();
            this.mStatusLabel = new System.Windows.Forms.Label();
            this.mLogSizeLabel = new System.Windows.Forms.Label();
            this.mSaveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.SuspendLayout();
            // 
            // mStartStopButton
            // 
            this.mStartStopButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.mStartStopButton.Location = new System.Drawing.Point(368, 8);
            this.mStartStopButton.Name = "mStartStopButton";
            this.mStartStopButton.Size = new System.Drawing.Size(64, 23);
            this.mStartStopButton.TabIndex = 0;
            this.mStartStopButton.Text = "Start";
            this.mStartStopButton.Click += new System.EventHandler(this.StartStopButton_Click);
            // 
            // mStatusLabel
            // 
            this.mStatusLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.mStatusLabel.Location = new System.Drawing.Point(8, 8);
            this.mStatusLabel.Name = "mStatusLabel";
            this.mStatusLabel.Size = new System.Drawing.Size(280, 23);
            this.mStatusLabel.TabIndex = 1;
            this.mStatusLabel.Text = "Press the \"Start\" button to begin logging to a new file.";
            this.mStatusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // mLogSizeLabel
            // 
            this.mLogSizeLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.mLogSizeLabel.Location = new System.Drawing.Point(296, 8);
            this.mLogSizeLabel.Name = "mLogSizeLabel";
            this.mLogSizeLabel.Size = new System.Drawing.Size(64, 23);
            this.mLogSizeLabel.TabIndex = 2;
            this.mLogSizeLabel.Text = "(99999 KB)";
            this.mLogSizeLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // mSaveFileDialog
            // 
            this.mSaveFileDialog.CreatePrompt = true;
            this.mSaveFileDialog.DefaultExt = "txt";
            this.mSaveFileDialog.FileName = "Log";
            this.mSaveFileDialog.Filter = "Text Files (*.txt)|*.txt|All files (*.*)|*.*";
            this.mSaveFileDialog.Title = "Save As";
            // 
            // LogToFilePanel
            // 
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.mLogSizeLabel,
                                                                          this.mStatusLabel,
                                                                          this.mStartStopButton});
            this.Name = "LogToFilePanel";
            this.Size = new System.Drawing.Size(440, 40);
            this.ResumeLayout(false);

        }
        #endregion

        #endregion //Methods

        #region Events

        public event EventHandler kCmd_LoggingStateChanged;

        #endregion //Events


        // Private fields
        private System.Windows.Forms.Button mStartStopButton;
        private System.Windows.Forms.Label mStatusLabel;
        private System.Windows.Forms.Label mLogSizeLabel;
        private System.Windows.Forms.SaveFileDialog mSaveFileDialog;
        
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        private bool mLogging;
        private string mLoggingFileName;
        private bool mLogToWindow;
        /// <summary>
        /// Non-null only between a successful start and the next stop.
        /// </summary>
        private FileSystemWatcher mFileWatcher;

    }
}
