/*
 * Saves rating-prompt bookkeeping (launch counts, an event counter, remind, decline and rate
 * dates, a version string) as JSON in Unity's persistent data folder, and reads it back. Save
 * packs its arguments into a RateData and writes the file. Load returns a RateData parsed from the
 * same file, or null when the file is absent or unreadable, so callers must treat null as "no
 * saved state".
 */
using System;
using UnityEngine;
using System.IO;

[System.Serializable]
public class RateData
{
	public double firstLaunchDate;
	public int launchTimes;

	public int userEventCounter;

	public double userRemindDate;
	public int launchTimesAfterRemind;

	public double userDeclineDate;
	public double userRateDate;

	public string rateVersion;

	public RateData
	(
	double _firstLaunchDate,
	int _launchTimes,
	int _userEventCounter,

	double _userRemindDate,
	int _launchTimesAfterRemind,

	double _userDeclineDate,
	double _userRateDate,
	string _rateVersion

	)
	{
		firstLaunchDate = _firstLaunchDate;
		launchTimes = _launchTimes;

		userEventCounter = _userEventCounter;

		userRemindDate = _userRemindDate;
		launchTimesAfterRemind = _launchTimesAfterRemind;

		userDeclineDate = _userDeclineDate;
		userRateDate = _userRateDate;
		rateVersion = _rateVersion;
	}

	public RateData()
	{
	}
}


public static class SaveLoadManager
{   
	public static void Save(
	double _firstLaunchDate,
	int _launchTimes,
	int _userEventCounter,

	double _userRemindDate,
	int _launchTimesAfterRemind,

	double _userDeclineDate,
	double _userRateDate,
	string _rateVersion)
	{
		RateData _rate = new RateData(_firstLaunchDate,
		_launchTimes,
		_userEventCounter,

		_userRemindDate,
		_launchTimesAfterRemind,

		_userDeclineDate,
		_userRateDate,
		_rateVersion);

		// Overwrites any earlier contents, so the file holds only the latest snapshot; the path
		// must stay identical to the one Load checks and reads.
		File.WriteAllText(Application.persistentDataPath + "/rateinfo.lu", JsonUtility.ToJson(_rate));
	}

	public static RateData Load()
	{
		if (File.Exists(Application.persistentDataPath + "/rateinfo.lu"))
		{
			string json = File.ReadAllText(Application.persistentDataPath + "/rateinfo.lu");
			// Starts as null so that a parse failure caught below falls through and returns null.
			RateData _rateInfo = null;
			try
			{
				_rateInfo = JsonUtility.FromJson<RateData>(json);
			}
			catch (ArgumentException)
			{
				// Files in an older or damaged format are treated as missing.
			}

			return _rateInfo;
		}
		// A missing file returns null, the same result as an unparseable one.
		return null;
	}

} 
