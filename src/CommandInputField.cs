namespace PritaTra
{
  using System;
  using System.ComponentModel;
  using System.Windows.Forms;

  /// <summary>
  /// Provides a simple input field for entering command strings to be executed by
  /// the device. It also supports command history by associating an instance
  /// of the CommandHistoryManager class to it.
  /// </summary>
  public class CommandInputField : TextBox
  {
    /// <summary>
    /// Constructor
    /// </summary>
    public CommandInputField() : base()
    {
      InitializeComponent();
      
      // Retrieve the command history manager, which maintains a history of 
      // commands that have been entered
      mHistoryManager = CommandHistoryManager.Instance;
      // -1 means the field shows the user's own text rather than a history entry. Both arrow
      // handlers and the Return handler rely on this value.
      mHistoryIndex = -1;
    }

    /// <summary>
    /// Called when the object is disposed of
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if( disposing )
      {
        if (components != null)
        {
          components.Dispose();
        }
      }
      
      // Call the base class' Dispose()
      base.Dispose(disposing);
    }
      
    /// <summary>
    /// Called when a key is pressed. It allows a user to navigate
    /// the command history list using the up/down arrow keys.
    /// </summary>
    protected override void OnKeyDown(KeyEventArgs args)
    {
      // Check if the history list contains elements before doing anything
      if(mHistoryManager.CommandHistoryList.Count > 0)
      {
        if(args.KeyCode == Keys.Down)
        {
          // At -1 no history entry is shown, so Down does nothing further. The key is still marked
          // handled, so the caret does not move.
          if(mHistoryIndex > -1)
          {
            // Move towards the more recent commands, so decrement the index
            --mHistoryIndex;
            
            // If the index is now out of bounds (i.e. -1), put empty text in the 
            // field. Otherwise, retrieve that command from the list and put it
            // in this field.
            if(mHistoryIndex == -1)
              Text = string.Empty;
            else
              Text = (string) mHistoryManager.CommandHistoryList[mHistoryIndex];
              
            // Place the cursor at the end of the text in the input field
            Select(Text.Length, 0);
          }
        
          // Set the Handled property to true so that the base class doesn't
          // process the key press as well
          args.Handled = true;
        }
        else if(args.KeyCode == Keys.Up)
        {
          // Up stops at the last entry (Count - 1), so repeated presses past the oldest command
          // leave the text unchanged but still swallow the key.
          if(mHistoryIndex < mHistoryManager.CommandHistoryList.Count - 1)
          {
            // The index hasn't reached the end of the history, so increment it
            // to move towards the older commands
            ++mHistoryIndex;
            
            // Starting from -1, the first Up press shows entry 0. With three entries, index goes
            // 0, 1, 2 and then stays at 2.
            Text = (string) mHistoryManager.CommandHistoryList[mHistoryIndex];
            
            // Place the cursor at the end of the text in the input field
            Select(Text.Length, 0);
          }
          
          // Set the Handled property to true so that the base class doesn't
          // process the key press as well
          args.Handled = true;
        }
      }
      
      // Arrow keys are passed to the base class only when history is empty or another key was
      // pressed. This keeps caret movement from overriding the recalled text.
      if(!args.Handled)
      {
        // Defer the call to the base class for key processing.
        base.OnKeyDown(args);
      }
    }
    
    /// <summary>
    /// Called when a dialog-specific key is pressed. It sends the new command to the
    /// DeviceManager instance and then clears the editbox so that a user can enter
    /// the next command.
    /// </summary>
    protected override bool ProcessDialogKey(Keys keyData)
    {
      if(keyData == Keys.Return)
      {
        // The text is captured before the field is cleared. Clearing first would send an empty
        // command.
        string command = Text;
        
        // Clear the text in this editbox so that the user can enter the next command
        Text = string.Empty;
        
        // Return on an empty field sends nothing and leaves history and the index untouched, but
        // still returns true below.
        if(command != string.Empty)
        {
          // Retrieve a reference to the device manager and send it the command string
          DeviceManager devMgr = DeviceManager.Instance;
          devMgr.ExecuteCommand(command);
          
          // Check if the command that was issued was a 'cls' i.e. clear screen command,
          // and notify any listeners about it
          if(command.Equals("cls") && kCmd_ClsCommandEntered != null)
          {
            // Listeners run after the command has been executed and before it is added to history.
            kCmd_ClsCommandEntered(this, EventArgs.Empty);
          }
          
          // Add the command to the history manager's list of commands
          mHistoryManager.AddCommandToHistory(command);
          // After each sent command, navigation restarts from the newest entry on the next Up
          // press.
          mHistoryIndex = -1;
        }

        // Returning true consumes Return so the containing form does not also act on it, for
        // example through a default button.
        return true;
      }
      
      return base.ProcessDialogKey(keyData);
    }
    
    /// <summary>
    /// Called when a command shortcut is processed
    /// </summary>
    protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
    {
      // Only this exact key combination is intercepted. All other keys fall through to the base
      // class unchanged.
      if(keyData == (Keys.Control | Keys.Tab))
      {
        // Let the base class process the key
        base.ProcessCmdKey(ref msg, keyData);
        
        // Make sure focus goes back to this textbox, and then return true so 
        // that Windows doesn't beep
        Focus();
        // Returning true marks the key as processed, so no beep sounds.
        return true;
      }
        
      // Defer the call to the base class for key processing.
      return base.ProcessCmdKey(ref msg, keyData);
    }
    
    #region Drag/Drop Event Handler methods
    /// <summary>
    /// Drag Enter event handler
    /// </summary>
    private void DragEnterEventHandler(object sender, DragEventArgs args)
    {
      // Check if the data being dragged is files or just text
      if(args.Data.GetDataPresent(DataFormats.FileDrop) || args.Data.GetDataPresent(DataFormats.Text))
      {
        // It's all good, so indicate to the system that it's okay to proceed with 
        // Drop operation
        args.Effect = DragDropEffects.All;
      }
    }
    
    /// <summary>
    /// Drag Drop event handler
    /// </summary>
    private void DragDropEventHandler(object sender, DragEventArgs args)
    {
      // Check if the data being dragged is files or just text
      if(args.Data.GetDataPresent(DataFormats.FileDrop))
      {
        // Grab the array of file names from the DataObject
        Array array = (Array) args.Data.GetData(DataFormats.FileDrop);
        
        // Only the first dropped file is used. Any further files in the same drop are ignored.
        if (array.GetLength(0) > 0)
        {
          // Append the text (i.e. file name) to what is already there, and surround
          // it with quotation marks (cause the file name could contain spaces)
          Text = Text + " \"" + (string) array.GetValue(0) + "\"";
        }
      }
      else if (args.Data.GetDataPresent(DataFormats.Text))
      {
        // Dropped text is quoted the same way as a file name, so embedded spaces stay in one
        // argument.
        Text = Text + " \"" + args.Data.GetData(DataFormats.Text) + "\"";
      }
    }
    #endregion
    
    // Component Designer code
    private void InitializeComponent()
    {
      this.AllowDrop = true;
      this.DragDrop += new System.Windows.Forms.DragEventHandler (this.DragDropEventHandler);
      this.DragEnter += new System.Windows.Forms.DragEventHandler (this.DragEnterEventHandler);
    }
    
    #region Private Member Variables
    // Current position in the command history while navigating it with the
    // arrow keys (-1 when no history entry is shown)
    int mHistoryIndex;
    
    // Instance of a handler class that maintains a history of commands entered into this
    // input field
    CommandHistoryManager mHistoryManager;
    
    /// <summary>
    /// Stays null because InitializeComponent creates no container, so Dispose skips it.
    /// </summary>
    private System.ComponentModel.Container components = null;
    #endregion
    
    #region EventRegistration
    public event EventHandler kCmd_ClsCommandEntered;
    #endregion
  }
}
