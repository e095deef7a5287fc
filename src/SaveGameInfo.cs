/// <summary>
/// A small card that contains information about a saved game. 
/// This card might be displayed in the loadgame menu.
/// </summary>
public class SaveGameInfo : ISaveGame
{
    /// <summary>
    /// NOTE: the fields will be used in editor-based GUI controllers
    /// </summary>
    public string name = "noname";
    public int date = 1234;
    public int version = 1;
    
    /// <summary>
    /// Keeps the field defaults, so a new card reads name "noname" and version 1.
    /// </summary>
    public SaveGameInfo()
    {        	
	}

    /// <summary>
    /// Lists all three fields for log output.
    /// </summary>
    public override string ToString()
    {
        return "[SaveGameInfo name=" + name + " date=" + date + " version=" + version + "]";
    }

    public void OnPreSave()
    {
        
    }
}
