/*
 * Serializable snapshot of a total brain score and six category scores, with a version and
 * timestamp.
 */
using UnityEngine;
using System;

[System.Serializable]
public class BrainScoreRecord
{
	public string version;
	public int brainscore;			// Total Brain Score
	public int memory; 				// 기억
	public int concentration; 		// 집중
	public int perception; 			// 인지
	public int solving; 			// 문제해결
	public int judgment; 			// 판단
	public int calculation; 		// 계산
	public int timestamp;

	public BrainScoreRecord()
	{

	}

	/// <summary>
	/// Copies every field of the given record; the record must not be null.
	/// </summary>
	public BrainScoreRecord(BrainScoreRecord record)
	{
		version = record.version;
		brainscore = record.brainscore;
		memory = record.memory; 				
		concentration = record.concentration; 		
		perception = record.perception; 			
		solving = record.solving; 		
		judgment = record.judgment; 			
		calculation = record.calculation; 		
		timestamp = record.timestamp;
	}

	/// <summary>
	/// Comma-separated in declaration order, version first and timestamp last, with no quoting of
	/// the version text.
	/// </summary>
	public override string ToString()
		{
			return string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8}",
				version, brainscore, memory, concentration, perception, solving, judgment, calculation, timestamp);
		}
}
