/*
 * Component holding per-object indicator data: order number, distance, start time and a found
 * flag.
 */
using UnityEngine;

public class IndicatorInfo : MonoBehaviour
{
	public int OderNum;
	public float distance;
	public float StartingTime;
	public bool IsFind;
}
