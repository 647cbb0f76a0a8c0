using System;
using System.Collections;
using System.Windows.Forms;

/// <summary>
/// Maintains expire dates for each release version
/// </summary>
public class ReleaseManager
{
	/// <summary>
	/// Constant last free release version!
	/// </summary>
	public const string LAST_FREE_RELEASE = "0.0.0.0";

	/// <summary>
	/// Constant release version currently on CVS!
	/// </summary>
	public const string CURRENT_RELEASE	 = "0.8.9.0";

	static ArrayList releases;
	
	/// <summary>
	/// Construactor
	/// </summary>
	public ReleaseManager()
	{
		releases = new ArrayList();
		try 
		{
            releases.Add( new Release(DateTime.Parse("11/10/06"), CURRENT_RELEASE));
            releases.Add( new Release(DateTime.Parse("10/15/06"), "0.8.1.0"));
			}
		catch
		{
		}
	}

	/// <summary>
	/// Returns the version that was current in the given date
	/// </summary>
	/// <param name="licDate">DateTime</param>
	/// <returns>string</returns>
	public static string lastVersionAllowed(DateTime licDate)
	{
		DateTime date;
 
		int epoch 	   = releases.Count;
 
		for (int z = 0; z != epoch; z++)
		{
			Release dEntry = (Release)releases[z];
			date = dEntry.getDate();
			// release date before license date?
			if (licDate > date)  
			{
				return dEntry.getVersion();
			}
		}
		return LAST_FREE_RELEASE; // oldest possible version!
	}

	/// <summary>
	/// Comapre two version numbers
	/// </summary>
	/// <param name="versionA">a string</param>
	/// <param name="versionB">another string</param>
	/// <returns>int</returns>
	static int compare(string versionA, string versionB)
	{
		int i, j;

		i = int.Parse(versionA);
		j = int.Parse(versionB);
		if(i < j)
			return -1;
		else if(i == j)
			return 0;
		else
			return 1;
	}
}
