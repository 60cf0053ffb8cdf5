using System.Collections.Generic;

/// <summary>
/// LLParse installation.
/// </summary>
public class LLParseInstallation : LLParseObject

{
	
	
	// Get or sets the device token.
	
	public string deviceToken;
	
	// Gets or sets a list of push notification strings that identify what users receive push on any device on which installation resides.
	
	public List<string > channels = new List<string > ();
	
	
	
}
