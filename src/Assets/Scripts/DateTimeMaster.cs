/*
 * Keeps a counter start time in PlayerPrefs as DateTime.ToBinary text and reports the seconds
 * elapsed since it. Awake sets Instance, Start seeds the key on first run, and
 * ResetCounterStartTime moves it to now.
 */
using UnityEngine;
using System;
public class DateTimeMaster :MonoBehaviour
{
	public static DateTimeMaster dateTimeInstance;

	DateTime currentDate;
	DateTime counterStartTime;
    TimeSpan difference;
	
	public static DateTimeMaster Instance
	{
		get{
			return dateTimeInstance;
		}
	}

	void Awake(){
		dateTimeInstance = this;
	}

	// Use this for initialization
	void Start () {

		if(!PlayerPrefs.HasKey("counterStartTime"))
		{
			// The start is seeded four hours back, so the first reading is about 14400 seconds
			// rather than zero.
			DateTime tempDT= DateTime.Now.Add(new TimeSpan(-4, 0, 0)); 
			PlayerPrefs.SetString("counterStartTime",tempDT.ToBinary().ToString());
		}
	}
	
	public void ResetCounterStartTime()	
	{
		
		DateTime currentDate = DateTime.Now;
		string temp =currentDate.ToBinary().ToString();
		PlayerPrefs.SetString("counterStartTime",temp);
		
	}
	
	//function that returns the time diffrence between now and the saved counter start time
	public double GetDiffrenceInSeconds()
	{
		
		currentDate=DateTime.Now;
		
		// This relies on the key written by Start or by ResetCounterStartTime.
		long temp = Convert.ToInt64(PlayerPrefs.GetString("counterStartTime"));
		counterStartTime = DateTime.FromBinary(temp);
		
		difference = currentDate - counterStartTime;
		
		return difference.TotalSeconds;
	}
	
}
