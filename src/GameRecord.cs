/*
 * Serializable result of one play of one game; ToString writes its fields comma-separated in
 * declaration order.
 */
using UnityEngine;
using System;

[System.Serializable]
public class GameRecord
{
	public string version;
	public string gameid;
	public int level;
	public int score;
	public int bonusscore;
	public int finalscore;
	public int timestamp;

	public GameRecord()
	{

	}

	public override string ToString()
		{
			return string.Format("{0},{1},{2},{3},{4},{5},{6}",
				version, gameid, level, score, bonusscore, finalscore, timestamp);
		}
}
