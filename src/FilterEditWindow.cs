/*
 * A dialog that creates a new filter or edits an existing FilterContainer, and the constructor
 * used picks the mode. With no container it starts blank and builds a new container on save; with
 * one it loads every field into the controls and writes changes back into that same object.
 * Check-box handlers keep dependent controls enabled only while their parent option is on, and the
 * color buttons keep working copies shown in swatch panels. Nothing is saved until the form
 * closes: OnClosing uses Dirty and mChannelStateChanged to detect edits, saves on OK or after a
 * yes/no prompt on Cancel, and keeps the window open if SaveFilter fails.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Text.RegularExpressions;

namespace PritaTra
{
	public class FilterEditWindow : System.Windows.Forms.Form
	{
    #region Constructors and Destructors

    /// <summary>
    /// New-filter mode: mContainer stays null, so SaveFilter will build a fresh container and raise
    /// kCmd_FilterSaved.
    /// </summary>
    public FilterEditWindow()
		{
			InitializeComponent();

      mContainer = null;

      mFilterNameBox.Text              = string.Empty;
      mFilterOnPatternCheckBox.Checked = false;

      mPatternTextBox.Enabled          = false;
      mIsRegExCheckBox.Enabled         = false;
      mFilterOnChannelCheckBox.Checked = false;

      mChannelsListBox.Enabled         = false;
      // Starts clean so that only later user clicks in the channel list count as a change.
      mChannelStateChanged             = false;

      mDisplayTextCheckBox.Checked     = true;
      mUseCustomColorsCheckBox.Checked = false;

      // A new filter starts with the global text and background colors; the setters also paint the
      // swatch panels.
      TextColor                        = SettingsManager.Instance.TextColor;
      TextBackgroundColor              = SettingsManager.Instance.BackgroundColor;

			Text = "New Filter: ";

      // StartPosition is Manual in InitializeComponent, so this saved location is where the window
      // opens.
      Location = SettingsManager.Instance.FilterEditWindowLocation;
		}

    /// <summary>
    /// Edit mode: every control is loaded from the given container, and saving later overwrites
    /// that same object in place.
    /// </summary>
    public FilterEditWindow(FilterContainer container)
    {
      InitializeComponent();

      mContainer = container;

      Text = "Edit Filter: " + mContainer.Name;

      Location = SettingsManager.Instance.FilterEditWindowLocation;

      // Setting the name fires FilterNameBox_TextChanged, which rewrites the title and enables OK
      // for a non-empty name.
      mFilterNameBox.Text              = mContainer.Name;

      mFilterOnPatternCheckBox.Checked = container.MatchAgainstPattern;
      mPatternTextBox.Text             = container.Pattern;
      mIsRegExCheckBox.Checked         = container.PatternIsRegEx;

      mPatternLabel.Enabled            = container.MatchAgainstPattern;
      mPatternTextBox.Enabled          = container.MatchAgainstPattern;
      mIsRegExCheckBox.Enabled         = container.MatchAgainstPattern;

      mFilterOnChannelCheckBox.Checked = container.MatchAgainstChannel;
      mChannelsListBox.Enabled         = container.MatchAgainstChannel;
      // Saved channel flags are only loaded when channel filtering is on; otherwise every item
      // stays unchecked.
      if (container.MatchAgainstChannel)
      {
        bool[] channels = container.Channels;
        for (int i = 0; i < channels.Length; ++i)
        {
          // Index i must be below the list's item count (16 items in InitializeComponent), or
          // SetItemChecked throws.
          mChannelsListBox.SetItemChecked(i, channels[i]);
        }
      }

      // Setting Checked fires DisplayTextCheckBox_Click through CheckedChanged; the explicit
      // enables below settle the final state either way.
      mDisplayTextCheckBox.Checked           = mContainer.DisplayText;

      mUseCustomColorsCheckBox.Checked       = mContainer.UseCustomColors;
      mUseCustomColorsCheckBox.Enabled       = mContainer.DisplayText;
      // The color controls are usable only when text is displayed and custom colors are on.
      mTextColorButton.Enabled               = (mContainer.UseCustomColors && mContainer.DisplayText);
      mTextColorPanel.Enabled                = (mContainer.UseCustomColors && mContainer.DisplayText);
      mTextBackgroundColorButton.Enabled     = (mContainer.UseCustomColors && mContainer.DisplayText);
      mTextBackgroundColorPanel.Enabled      = (mContainer.UseCustomColors && mContainer.DisplayText);

      TextColor                              = mContainer.TextColor;
      TextBackgroundColor                    = mContainer.TextBackgroundColor;

      mFilterNameBox.Focus();
      
      // SetItemChecked above fired ChannelsListBox_ItemCheck and set this flag, so it is cleared
      // here or an untouched filter would look changed.
      mChannelStateChanged                   = false;
    }

		#endregion

    #region Events

    /// <summary>
    /// Raised only by SaveFilter for a new filter, carrying the container it built; edits to an
    /// existing filter do not raise it.
    /// </summary>
    public event FilterSavedHandler kCmd_FilterSaved;

    protected override void Dispose( bool disposing )
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}

			base.Dispose(disposing);
		}

    /// <summary>
    /// Saving happens here rather than in the button handlers. Cancel (button or Esc) asks before
    /// saving, while any other result saves at once. A failed save cancels the close so the user
    /// can correct the input.
    /// </summary>
    protected override void OnClosing(CancelEventArgs args)
    {
      if (Dirty || mChannelStateChanged)
      {
        if (DialogResult == DialogResult.Cancel)
        {
          DialogResult result = MessageBox.Show("Do you want to save changes to this filter?", "PritaTra", MessageBoxButtons.YesNo);
          if (result == DialogResult.Yes)
          {
            bool savedOkay = SaveFilter();
            if (savedOkay == false)
            {
              args.Cancel = true;
            }
          }
        }
        else
        {
          bool savedOkay = SaveFilter();
          if (savedOkay == false)
          {
            args.Cancel = true;
          }
        }
      }

      // Runs even when the close was cancelled, so the position is remembered on every attempt.
      SettingsManager.Instance.FilterEditWindowLocation = Location;

      base.OnClosing(args);
    }

    /// <summary>
    /// Also wired to mPatternTextBox.TextChanged, but it always reads the name box. OK is enabled
    /// only for a non-empty name, which SaveFilter also enforces.
    /// </summary>
    private void FilterNameBox_TextChanged(object sender, System.EventArgs e)
    {
      Text = (mContainer == null ? "New Filter: " : "Edit Filter: ") + mFilterNameBox.Text;

      if (mFilterNameBox.Text == string.Empty)
      {
        mOKButton.Enabled = false;
      }
      else
      {
        mOKButton.Enabled = true;
      }
    }

    private void FilterOnPatternCheckBox_CheckedChanged(object sender, System.EventArgs args)
    {
      if (mFilterOnPatternCheckBox.Checked)
      {
        mPatternLabel.Enabled    = true;
        mPatternTextBox.Enabled  = true;
        mIsRegExCheckBox.Enabled = true;
      }
      else
      {
        mPatternLabel.Enabled    = false;
        mPatternTextBox.Enabled  = false;
        mIsRegExCheckBox.Enabled = false;
      }
    }

    private void FilterOnChannelCheckBox_CheckedChanged(object sender, System.EventArgs e)
    {
      if (mFilterOnChannelCheckBox.Checked)
      {
        mChannelsListBox.Enabled = true;
      }
      else
      {
        mChannelsListBox.Enabled = false;
      }
    }

    /// <summary>
    /// ItemCheck fires for programmatic SetItemChecked calls too, which is why the edit constructor
    /// resets the flag afterwards.
    /// </summary>
    private void ChannelsListBox_ItemCheck(object sender, ItemCheckEventArgs e)
    {
      mChannelStateChanged = true;
    }

    /// <summary>
    /// Wired to both Click and CheckedChanged. When display is turned on, color controls are
    /// re-enabled only if custom colors are already checked; turning it off disables them all.
    /// </summary>
    private void DisplayTextCheckBox_Click(object sender, System.EventArgs e)
    {
      if (mDisplayTextCheckBox.Checked)
      {
        mUseCustomColorsCheckBox.Enabled = true;
        if (mUseCustomColorsCheckBox.Checked)
        {
          mTextColorPanel.Enabled = true;
          mTextColorButton.Enabled = true;

          mTextBackgroundColorButton.Enabled = true;
          mTextBackgroundColorPanel.Enabled = true;
        }
      }
      else
      {
        mUseCustomColorsCheckBox.Enabled = false;

        mTextColorPanel.Enabled = false;
        mTextColorButton.Enabled = false;

        mTextBackgroundColorButton.Enabled = false;
        mTextBackgroundColorPanel.Enabled = false;
      }
    }

    private void UseCustomColorsCheckBox_CheckedChanged(object sender, System.EventArgs args)
    {
      if (mUseCustomColorsCheckBox.Checked)
      {
        mTextColorPanel.Enabled = true;
        mTextColorButton.Enabled = true;

        mTextBackgroundColorButton.Enabled = true;
        mTextBackgroundColorPanel.Enabled = true;
      }
      else
      {
        mTextColorPanel.Enabled = false;
        mTextColorButton.Enabled = false;

        mTextBackgroundColorButton.Enabled = false;
        mTextBackgroundColorPanel.Enabled = false;
      }
    }

    /// <summary>
    /// The ShowDialog result is not checked. The dialog is preloaded with the current color, and
    /// whatever Color it holds afterwards becomes the working color. The swatch panel's Click is
    /// wired here too.
    /// </summary>
    private void TextColorButton_Click(object sender, System.EventArgs e)
    {
      mColorDialog.Color = TextColor;
      mColorDialog.ShowDialog();

      TextColor = mColorDialog.Color;
    }

    private void TextBackgroundColorButton_Click(object sender, System.EventArgs args)
    {
      mColorDialog.Color = TextBackgroundColor;
      mColorDialog.ShowDialog();

      TextBackgroundColor = mColorDialog.Color;
    }

    #endregion
    
    /// <summary>
    /// Compares controls against the loaded container; channel check states are not compared here
    /// and are tracked by mChannelStateChanged instead. For a new filter, only a non-empty name or
    /// pattern counts, so toggling check boxes or colors alone is not a change.
    /// </summary>
    private bool Dirty
    {    
      get
      {
        if (mContainer == null)
        {
          if (mFilterNameBox.Text   != string.Empty)
          {
            return true;
          }

          if (mPatternTextBox.Text  != string.Empty)
          {
            return true;
          }

          return false;
        }

        if (mFilterNameBox.Text        != mContainer.Name)
        {
          return true;
        }

        if (mFilterOnPatternCheckBox.Checked  != mContainer.MatchAgainstPattern)
        {
          return true;
        }

        if (mPatternTextBox.Text       != mContainer.Pattern)
        {
          return true;
        }

        if (mIsRegExCheckBox.Checked   != mContainer.PatternIsRegEx)
        {
          return true;
        }

        if (mFilterOnChannelCheckBox.Checked != mContainer.MatchAgainstChannel)
        {
          return true;
        }

        if (mDisplayTextCheckBox.Checked != mContainer.DisplayText)
        {
          return true;
        }

        if (mUseCustomColorsCheckBox.Checked != mContainer.UseCustomColors)
        {
          return true;
        }
        
        // Compares the working colors, which change only through the TextColor and
        // TextBackgroundColor setters.
        if (mTextColor != mContainer.TextColor)
        {
          return true;
        }

        if (mTextBackgroundColor != mContainer.TextBackgroundColor)
        {
          return true;
        }

        return false;
      }
    }

    #region Private Helper Methods

    /// <summary>
    /// Every write goes through this setter so the swatch panel always shows the stored color.
    /// </summary>
    private System.Drawing.Color TextColor
    {
      get
      {
        return mTextColor;
      }

      set
      {
        mTextColor = value;
        mTextColorPanel.BackColor = mTextColor;
      }
    }

    private System.Drawing.Color TextBackgroundColor
    {
      get
      {
        return mTextBackgroundColor;
      }

      set
      {
        mTextBackgroundColor = value;
        mTextBackgroundColorPanel.BackColor = mTextBackgroundColor;
      }
    }

    /// <summary>
    /// Returns false after showing a message box when the name is empty or the regex does not
    /// compile. Otherwise it copies every control into a container and returns true.
    /// </summary>
    private bool SaveFilter()
    {
      //
      // Sanity checking
      //
      bool result = true;

      if (mFilterNameBox.Text == string.Empty)
      {
        MessageBox.Show("Filter could not be saved, please enter a filter name.", "PritaTra", MessageBoxButtons.OK);
        return false;
      }

      string pattern = mPatternTextBox.Text;
      // The regex is checked whenever the box is ticked, even if pattern filtering is off. For
      // example, "a(b" throws ArgumentException, and the save is refused.
      if (mIsRegExCheckBox.Checked)
      {
        try
        {
          Regex regEx = new Regex(pattern);
        }
        catch (ArgumentException e)
        {
          Console.WriteLine(e.ToString());
          string msg = @"Filter could not be saved, invalid regular expression pattern.";
          MessageBox.Show(msg, "PritaTra", MessageBoxButtons.OK);
          return false;
        }
      }
      else
      {
        pattern = Regex.Escape(pattern);
      }

      if (mContainer == null)
      {
        //
        // We're saving a new filter, create one and pass it back to the list.
        //
        FilterContainer container = new FilterContainer();

        container.Name                 = mFilterNameBox.Text;
        container.MatchAgainstPattern  = mFilterOnPatternCheckBox.Checked;
        container.Pattern              = mPatternTextBox.Text;
        container.PatternIsRegEx       = mIsRegExCheckBox.Checked;
        container.MatchAgainstChannel  = mFilterOnChannelCheckBox.Checked;

        container.DisplayText          = mDisplayTextCheckBox.Checked;
        container.UseCustomColors      = mUseCustomColorsCheckBox.Checked;
        container.TextColor            = mTextColor;
        container.TextBackgroundColor  = mTextBackgroundColor;

        // Each of the container's channel entries is set from the list item at the same index,
        // whether or not channel filtering is on.
        bool[] channels = container.Channels;
        for (int i = 0; i < channels.Length; ++i)
        {
          channels[i] = mChannelsListBox.GetItemChecked(i);
        }

        // Only subscribers receive the new filter; with none attached, the built container is
        // dropped.
        if (kCmd_FilterSaved != null)
        {
          kCmd_FilterSaved(container);
        }
      }
      else
      {
        //
        // We're editing an existing filter, so update it in place.
        //
        mContainer.Name                = mFilterNameBox.Text;
        mContainer.MatchAgainstPattern = mFilterOnPatternCheckBox.Checked;
        mContainer.Pattern             = mPatternTextBox.Text;
        mContainer.PatternIsRegEx      = mIsRegExCheckBox.Checked;
        mContainer.MatchAgainstChannel = mFilterOnChannelCheckBox.Checked;

        mContainer.DisplayText         = mDisplayTextCheckBox.Checked;
        mContainer.UseCustomColors     = mUseCustomColorsCheckBox.Checked;
        mContainer.TextColor           = mTextColor;
        mContainer.TextBackgroundColor = mTextBackgroundColor;

        // Channel flags are overwritten in this existing array element by element, not replaced.
        bool[] channels = mContainer.Channels;
        for (int i = 0; i < channels.Length; ++i)
        {
          channels[i] = mChannelsListBox.GetItemChecked(i);
        }
      }

      
      return result;
    }

    #endregion

		#region Windows Form Designer generated code

    /// <summary>
    /// Designer layout and wiring. OK starts disabled until a name is typed, Cancel sets
    /// DialogResult.Cancel, and the form's AcceptButton and CancelButton map Enter and Esc onto
    /// them.
    /// </summary>
    private void InitializeComponent()
    {
      this.mCancelButton = new System.Windows.Forms.Button();
      this.mOKButton = new System.Windows.Forms.Button();
      this.mFilterNameBox = new System.Windows.Forms.TextBox();
      this.mPatternTextBox = new System.Windows.Forms.TextBox();
      this.label1 = new System.Windows.Forms.Label();
      this.mIsRegExCheckBox = new System.Windows.Forms.CheckBox();
      this.mDisplayTextGroupBox = new System.Windows.Forms.GroupBox();
      this.mUseCustomColorsCheckBox = new System.Windows.Forms.CheckBox();
      this.mCustomTextColorsGroupBox = new System.Windows.Forms.GroupBox();
      this.mTextColorPanel = new System.Windows.Forms.Panel();
      this.mTextColorButton = new System.Windows.Forms.Button();
      this.mTextBackgroundColorButton = new System.Windows.Forms.Button();
      this.mTextBackgroundColorPanel = new System.Windows.Forms.Panel();
      this.mDisplayTextCheckBox = new System.Windows.Forms.CheckBox();
      this.mColorDialog = new System.Windows.Forms.ColorDialog();
      this.mFontDialog = new System.Windows.Forms.FontDialog();
      this.mChannelsGroupBox = new System.Windows.Forms.GroupBox();
      this.mChannelsListBox = new System.Windows.Forms.CheckedListBox();
      this.mFilterOnChannelCheckBox = new System.Windows.Forms.CheckBox();
      this.mPatternGroupBox = new System.Windows.Forms.GroupBox();
      this.mPatternLabel = new System.Windows.Forms.Label();
      this.mFilterOnPatternCheckBox = new System.Windows.Forms.CheckBox();
      this.mDisplayTextGroupBox.SuspendLayout();
      this.mCustomTextColorsGroupBox.SuspendLayout();
      this.mChannelsGroupBox.SuspendLayout();
      this.mPatternGroupBox.SuspendLayout();
      this.SuspendLayout();
      // 
      // mCancelButton
      // 
      this.mCancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.mCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.mCancelButton.Location = new System.Drawing.Point(264, 424);
      this.mCancelButton.Name = "mCancelButton";
      this.mCancelButton.TabIndex = 9;
      this.mCancelButton.Text = "Cancel";
      // 
      // mOKButton
      // 
      this.mOKButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.mOKButton.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.mOKButton.Enabled = false;
      this.mOKButton.Location = new System.Drawing.Point(184, 424);
      this.mOKButton.Name = "mOKButton";
      this.mOKButton.TabIndex = 8;
      this.mOKButton.Text = "OK";
      // 
      // mFilterNameBox
      // 
      this.mFilterNameBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.mFilterNameBox.Location = new System.Drawing.Point(88, 11);
      this.mFilterNameBox.Name = "mFilterNameBox";
      this.mFilterNameBox.Size = new System.Drawing.Size(248, 20);
      this.mFilterNameBox.TabIndex = 1;
      this.mFilterNameBox.Text = "";
      this.mFilterNameBox.TextChanged += new System.EventHandler(this.FilterNameBox_TextChanged);
      // 
      // mPatternTextBox
      // 
      this.mPatternTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.mPatternTextBox.Enabled = false;
      this.mPatternTextBox.Location = new System.Drawing.Point(64, 32);
      this.mPatternTextBox.Name = "mPatternTextBox";
      this.mPatternTextBox.Size = new System.Drawing.Size(248, 20);
      this.mPatternTextBox.TabIndex = 1;
      this.mPatternTextBox.Text = "";
      this.mPatternTextBox.TextChanged += new System.EventHandler(this.FilterNameBox_TextChanged);
      // 
      // label1
      // 
      this.label1.Location = new System.Drawing.Point(13, 12);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(72, 16);
      this.label1.TabIndex = 0;
      this.label1.Text = "Filter Name:";
      this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // mIsRegExCheckBox
      // 
      this.mIsRegExCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.mIsRegExCheckBox.Enabled = false;
      this.mIsRegExCheckBox.Location = new System.Drawing.Point(64, 56);
      this.mIsRegExCheckBox.Name = "mIsRegExCheckBox";
      this.mIsRegExCheckBox.Size = new System.Drawing.Size(248, 24);
      this.mIsRegExCheckBox.TabIndex = 2;
      this.mIsRegExCheckBox.Text = "Pattern is a regular expression.";
      // 
      // mDisplayTextGroupBox
      // 
      this.mDisplayTextGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.mDisplayTextGroupBox.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                       this.mUseCustomColorsCheckBox,
                                                                                       this.mCustomTextColorsGroupBox});
      this.mDisplayTextGroupBox.Location = new System.Drawing.Point(8, 304);
      this.mDisplayTextGroupBox.Name = "mDisplayTextGroupBox";
      this.mDisplayTextGroupBox.Size = new System.Drawing.Size(328, 112);
      this.mDisplayTextGroupBox.TabIndex = 7;
      this.mDisplayTextGroupBox.TabStop = false;
      // 
      // mUseCustomColorsCheckBox
      // 
      this.mUseCustomColorsCheckBox.Location = new System.Drawing.Point(32, 23);
      this.mUseCustomColorsCheckBox.Name = "mUseCustomColorsCheckBox";
      this.mUseCustomColorsCheckBox.Size = new System.Drawing.Size(160, 24);
      this.mUseCustomColorsCheckBox.TabIndex = 0;
      this.mUseCustomColorsCheckBox.Text = "Use Custom Text Colors";
      this.mUseCustomColorsCheckBox.CheckedChanged += new System.EventHandler(this.UseCustomColorsCheckBox_CheckedChanged);
      // 
      // mCustomTextColorsGroupBox
      // 
      this.mCustomTextColorsGroupBox.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                             this.mTextColorPanel,
                                                                                             this.mTextColorButton,
                                                                                             this.mTextBackgroundColorButton,
                                                                                             this.mTextBackgroundColorPanel});
      this.mCustomTextColorsGroupBox.Location = new System.Drawing.Point(16, 27);
      this.mCustomTextColorsGroupBox.Name = "mCustomTextColorsGroupBox";
      this.mCustomTextColorsGroupBox.Size = new System.Drawing.Size(296, 72);
      this.mCustomTextColorsGroupBox.TabIndex = 1;
      this.mCustomTextColorsGroupBox.TabStop = false;
      // 
      // mTextColorPanel
      // 
      this.mTextColorPanel.BackColor = System.Drawing.Color.Black;
      this.mTextColorPanel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.mTextColorPanel.Enabled = false;
      this.mTextColorPanel.Location = new System.Drawing.Point(104, 32);
      this.mTextColorPanel.Name = "mTextColorPanel";
      this.mTextColorPanel.Size = new System.Drawing.Size(23, 23);
      this.mTextColorPanel.TabIndex = 1;
      this.mTextColorPanel.Click += new System.EventHandler(this.TextColorButton_Click);
      // 
      // mTextColorButton
      // 
      this.mTextColorButton.Enabled = false;
      this.mTextColorButton.Location = new System.Drawing.Point(16, 32);
      this.mTextColorButton.Name = "mTextColorButton";
      this.mTextColorButton.Size = new System.Drawing.Size(80, 23);
      this.mTextColorButton.TabIndex = 0;
      this.mTextColorButton.Text = "Text";
      this.mTextColorButton.Click += new System.EventHandler(this.TextColorButton_Click);
      // 
      // mTextBackgroundColorButton
      // 
      this.mTextBackgroundColorButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.mTextBackgroundColorButton.Enabled = false;
      this.mTextBackgroundColorButton.Location = new System.Drawing.Point(171, 32);
      this.mTextBackgroundColorButton.Name = "mTextBackgroundColorButton";
      this.mTextBackgroundColorButton.Size = new System.Drawing.Size(80, 23);
      this.mTextBackgroundColorButton.TabIndex = 2;
      this.mTextBackgroundColorButton.Text = "Background";
      this.mTextBackgroundColorButton.Click += new System.EventHandler(this.TextBackgroundColorButton_Click);
      // 
      // mTextBackgroundColorPanel
      // 
      this.mTextBackgroundColorPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.mTextBackgroundColorPanel.BackColor = System.Drawing.SystemColors.WindowText;
      this.mTextBackgroundColorPanel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.mTextBackgroundColorPanel.Enabled = false;
      this.mTextBackgroundColorPanel.Location = new System.Drawing.Point(259, 32);
      this.mTextBackgroundColorPanel.Name = "mTextBackgroundColorPanel";
      this.mTextBackgroundColorPanel.Size = new System.Drawing.Size(23, 23);
      this.mTextBackgroundColorPanel.TabIndex = 3;
      this.mTextBackgroundColorPanel.Click += new System.EventHandler(this.TextBackgroundColorButton_Click);
      // 
      // mDisplayTextCheckBox
      // 
      this.mDisplayTextCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.mDisplayTextCheckBox.Checked = true;
      this.mDisplayTextCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
      this.mDisplayTextCheckBox.Location = new System.Drawing.Point(24, 299);
      this.mDisplayTextCheckBox.Name = "mDisplayTextCheckBox";
      this.mDisplayTextCheckBox.Size = new System.Drawing.Size(136, 24);
      this.mDisplayTextCheckBox.TabIndex = 6;
      this.mDisplayTextCheckBox.Text = "Display matching text.";
      this.mDisplayTextCheckBox.Click += new System.EventHandler(this.DisplayTextCheckBox_Click);
      this.mDisplayTextCheckBox.CheckedChanged += new System.EventHandler(this.DisplayTextCheckBox_Click);
      // 
      // mChannelsGroupBox
      // 
      this.mChannelsGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.mChannelsGroupBox.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                    this.mChannelsListBox});
      this.mChannelsGroupBox.Location = new System.Drawing.Point(8, 152);
      this.mChannelsGroupBox.Name = "mChannelsGroupBox";
      this.mChannelsGroupBox.Size = new System.Drawing.Size(328, 136);
      this.mChannelsGroupBox.TabIndex = 5;
      this.mChannelsGroupBox.TabStop = false;
      // 
      // mChannelsListBox
      // 
      this.mChannelsListBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.mChannelsListBox.CheckOnClick = true;
      this.mChannelsListBox.Enabled = false;
      this.mChannelsListBox.Items.AddRange(new object[] {
                                                          "Channel 0 (command/responsel)",
                                                          "Channel 1 (bulk data)",
                                                          "Channel 2 (debug chatter)",
                                                          "Channel 3 (syslog)",
                                                          "Channel 4 (netlog)",
                                                          "Channel 5 (vm layer command/response)",
                                                          "Channel 6 (unused)",
                                                          "Channel 7 (network)",
                                                          "Channel 8 (Radio Log)",
                                                          "Channel 9 (unused)",
                                                          "Channel 10 (unused)",
                                                          "Channel 11 (unused)",
                                                          "Channel 12 (unused)",
                                                          "Channel 13 (unused)",
                                                          "Channel 14 (unused)",
                                                          "Channel 15 (unused)"});
      this.mChannelsListBox.Location = new System.Drawing.Point(16, 28);
      this.mChannelsListBox.Name = "mChannelsListBox";
      this.mChannelsListBox.Size = new System.Drawing.Size(296, 94);
      this.mChannelsListBox.TabIndex = 0;
      this.mChannelsListBox.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.ChannelsListBox_ItemCheck);
      // 
      // mFilterOnChannelCheckBox
      // 
      this.mFilterOnChannelCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.mFilterOnChannelCheckBox.Location = new System.Drawing.Point(24, 147);
      this.mFilterOnChannelCheckBox.Name = "mFilterOnChannelCheckBox";
      this.mFilterOnChannelCheckBox.Size = new System.Drawing.Size(176, 24);
      this.mFilterOnChannelCheckBox.TabIndex = 4;
      this.mFilterOnChannelCheckBox.Text = "Filter line based on channel.";
      this.mFilterOnChannelCheckBox.CheckedChanged += new System.EventHandler(this.FilterOnChannelCheckBox_CheckedChanged);
      // 
      // mPatternGroupBox
      // 
      this.mPatternGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.mPatternGroupBox.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                  this.mPatternLabel,
                                                                                  this.mPatternTextBox,
                                                                                  this.mIsRegExCheckBox});
      this.mPatternGroupBox.Location = new System.Drawing.Point(8, 48);
      this.mPatternGroupBox.Name = "mPatternGroupBox";
      this.mPatternGroupBox.Size = new System.Drawing.Size(328, 88);
      this.mPatternGroupBox.TabIndex = 2;
      this.mPatternGroupBox.TabStop = false;
      // 
      // mPatternLabel
      // 
      this.mPatternLabel.Enabled = false;
      this.mPatternLabel.Location = new System.Drawing.Point(16, 30);
      this.mPatternLabel.Name = "mPatternLabel";
      this.mPatternLabel.Size = new System.Drawing.Size(48, 23);
      this.mPatternLabel.TabIndex = 0;
      this.mPatternLabel.Text = "Pattern:";
      this.mPatternLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // mFilterOnPatternCheckBox
      // 
      this.mFilterOnPatternCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.mFilterOnPatternCheckBox.Location = new System.Drawing.Point(24, 43);
      this.mFilterOnPatternCheckBox.Name = "mFilterOnPatternCheckBox";
      this.mFilterOnPatternCheckBox.Size = new System.Drawing.Size(168, 24);
      this.mFilterOnPatternCheckBox.TabIndex = 2;
      this.mFilterOnPatternCheckBox.Text = "Filter line based on pattern.";
      this.mFilterOnPatternCheckBox.CheckedChanged += new System.EventHandler(this.FilterOnPatternCheckBox_CheckedChanged);
      // 
      // FilterEditWindow
      // 
      this.AcceptButton = this.mOKButton;
      this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
      this.CancelButton = this.mCancelButton;
      this.ClientSize = new System.Drawing.Size(346, 458);
      this.ControlBox = false;
      this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                  this.mDisplayTextCheckBox,
                                                                  this.mFilterOnChannelCheckBox,
                                                                  this.mFilterOnPatternCheckBox,
                                                                  this.mPatternGroupBox,
                                                                  this.mChannelsGroupBox,
                                                                  this.mDisplayTextGroupBox,
                                                                  this.label1,
                                                                  this.mFilterNameBox,
                                                                  this.mOKButton,
                                                                  this.mCancelButton});
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
      this.HelpButton = true;
      this.MaximizeBox = false;
      this.Name = "FilterEditWindow";
      this.ShowInTaskbar = false;
      this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
      this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
      this.Text = "Filter";
      this.mDisplayTextGroupBox.ResumeLayout(false);
      this.mCustomTextColorsGroupBox.ResumeLayout(false);
      this.mChannelsGroupBox.ResumeLayout(false);
      this.mPatternGroupBox.ResumeLayout(false);
      this.ResumeLayout(false);

    }
		#endregion

    private System.Windows.Forms.Button mCancelButton;
		private System.Windows.Forms.Button mOKButton;
		private System.Windows.Forms.TextBox mFilterNameBox;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Panel mTextColorPanel;
		private System.Windows.Forms.Button mTextColorButton;
		private System.Windows.Forms.CheckBox mDisplayTextCheckBox;
		private System.Windows.Forms.ColorDialog mColorDialog;
		private System.Windows.Forms.FontDialog mFontDialog;
		private System.Windows.Forms.Panel mTextBackgroundColorPanel;
		private System.Windows.Forms.Button mTextBackgroundColorButton;
		private System.Windows.Forms.TextBox mPatternTextBox;
		private System.Windows.Forms.CheckBox mIsRegExCheckBox;
		private System.Windows.Forms.GroupBox mChannelsGroupBox;
		private System.Windows.Forms.CheckedListBox mChannelsListBox;
		private System.Windows.Forms.GroupBox mPatternGroupBox;
    private System.Windows.Forms.Label mPatternLabel;
		private System.Windows.Forms.GroupBox mDisplayTextGroupBox;
		private System.Windows.Forms.GroupBox mCustomTextColorsGroupBox;
		private System.Windows.Forms.CheckBox mUseCustomColorsCheckBox;
		private System.Windows.Forms.CheckBox mFilterOnPatternCheckBox;
		private System.Windows.Forms.CheckBox mFilterOnChannelCheckBox;

    private System.ComponentModel.Container  components;

    // The specific filter container this editor window is reflecting.  Null if a new filter should be created.
		private FilterContainer                  mContainer;

    //  The filter edit window deals in colors often, so we'll store a 'member working version' of
    // these colors which alleviates the annoyance of deferencing and setting the settings singleton.
    private System.Drawing.Color             mTextColor;
    private System.Drawing.Color             mTextBackgroundColor;
    
    // Few window components have 'Dirty' flags so we'll try to detect changes in channel.
    private bool                             mChannelStateChanged;
  }
}
