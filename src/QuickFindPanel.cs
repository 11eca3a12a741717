namespace PritaTra
{
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Drawing;
  using System.Windows.Forms;
  
  /// <summary>
  /// Panel with a text box for entering the text of a quick find.
  /// </summary>
  public class QuickFindPanel : UserControl
  {
    /// <summary>
    /// Constructor
    /// </summary>
    public QuickFindPanel() : base()
    {
      InitializeComponent();
      // Subscribed after InitializeComponent so that setting the initial empty Text does not raise
      // the event.
      mTextBox.TextChanged += new EventHandler(HandleTextChanged);
    }
    
    /// <summary>
    /// Text to search for
    /// </summary>
    public string FindText
    {
      get
      {
        // This reads the live text box content, so the getter reflects every keystroke.
        return mTextBox.Text;
      }
      
      set
      {
        // Setting this raises kCmd_QuickFindTextChanged through the TextChanged handler, the same
        // as typing.
        mTextBox.Text = value;
      }
    }
    
    /// <summary>
    /// Focuses on the textbox this control uses for input
    /// </summary>
    public void FocusTextBox()
    {
      mTextBox.Focus();
    }
    
    /// <summary>
    /// Called when the object is disposed of
    /// </summary>
    protected override void Dispose(bool disposing)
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
    /// Called when a command shortcut is processed
    /// </summary>
    protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
    {
      // All right, if the escape key was pressed, reset the filter to empty string
      // before hiding
      if(keyData == Keys.Escape)
      {
        // The text is cleared before hiding so that TextChanged fires and listeners see the find
        // text reset to empty.
        mTextBox.Text = string.Empty;
        Hide();
        
        // Returning true stops Escape from reaching the parent form, which could otherwise close a
        // dialog.
        return true;
      }
      
      // Defer the call to the base class for key processing.
      return base.ProcessCmdKey(ref msg, keyData);
    }
    
    /// <summary>
    /// Called when this control needs to be painted
    /// </summary>
    protected override void OnPaint(PaintEventArgs args)
    {
      Graphics gfx = args.Graphics;
      
      // Draw the 2-pixel wide border at the bottom of the control
      gfx.DrawLine(SystemPens.ControlLightLight, 0, Height - 2, Width, Height - 2);
      // Both lines sit inside the bottom three pixels, so child controls placed lower than Height
      // - 3 would cover the border.
      gfx.DrawLine(SystemPens.ControlDark, 0, Height - 3, Width, Height - 3);
    }
    
    #region Event Handlers
    void HandleTextChanged(object sender, EventArgs args)
    {
      // Fire the event
      if(kCmd_QuickFindTextChanged != null)
      {
        // The sender is this panel, not the inner text box, and the original event args are passed
        // through.
        kCmd_QuickFindTextChanged(this, args);
      }
    }
    #endregion
    
    #region Component Designer Generated Code
    /// <summary> 
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.mTextBox = new System.Windows.Forms.TextBox ();
      this.mHighlightMatchesCheckBox = new System.Windows.Forms.CheckBox ();
      this.SuspendLayout ();
      // 
      // mTextBox
      // 
      this.mTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
      this.mTextBox.Location = new System.Drawing.Point (8, 8);
      this.mTextBox.Name = "mTextBox";
      this.mTextBox.Size = new System.Drawing.Size (240, 20);
      this.mTextBox.TabIndex = 0;
      this.mTextBox.Text = "";
      // 
      // mHighlightMatchesCheckBox
      // 
      this.mHighlightMatchesCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.mHighlightMatchesCheckBox.Enabled = false;
      this.mHighlightMatchesCheckBox.Location = new System.Drawing.Point (256, 6);
      this.mHighlightMatchesCheckBox.Name = "mHighlightMatchesCheckBox";
      this.mHighlightMatchesCheckBox.Size = new System.Drawing.Size (120, 24);
      this.mHighlightMatchesCheckBox.TabIndex = 1;
      this.mHighlightMatchesCheckBox.Text = "Highlight Matches";
      // 
      // QuickFindPanel
      // 
      this.Controls.AddRange (new System.Windows.Forms.Control[] {
                                                                    this.mHighlightMatchesCheckBox,
                                                                    this.mTextBox});
      this.Name = "QuickFindPanel";
      this.Size = new System.Drawing.Size (376, 40);
      this.ResumeLayout (false);
    }
    #endregion
    
    #region Private Member Variables
    TextBox mTextBox;
    CheckBox mHighlightMatchesCheckBox;
    private System.ComponentModel.Container components = null;
    #endregion
    
    #region EventRegistration
    public event EventHandler kCmd_QuickFindTextChanged;
    #endregion
  }
}
