/*
 * Plain data holder for one mission: an event type, a float list, three string lists, a string map
 * and an icon.
 */
using System.Collections.Generic;

public class ConvertMission
{
	public string eventType;

	public List<float> tv = new List<float>();

	public List<string> ct = new List<string>();

	public List<string> dct = new List<string>();

	public Dictionary<string, string> c = new Dictionary<string, string>();

	public List<string> de = new List<string>();

	public string icon;
}
