/*
 * One AI driver's name; GameSettings fills an array of these from the GameData JSON.
 */
using System;

[Serializable]
public class DriverInfo
{
	public string Name;
}
