/*
 * Collects scene objects into one array by tag, bad guys first, then good guys, then other
 * targets.
 */
using System;
using UnityEngine;

[Serializable]
public class GameObjectArrayBuilder : MonoBehaviour
{
	public string BadGuyTarget;
	public string GoodGuyTarget;
	public int NumberOfGoodGuyTypes;
	public int NumberOfBadGuyTypes;
	public String TargetName;
	public int NumberOfTargetTypes;
	
	public virtual GameObject[] MakeObjectArray()
	{
		// Each tag is its prefix plus a 1-based index; with two bad-guy types and prefix P, slots
		// 0 and 1 hold the objects tagged P1 and P2.
		var objectArraySize = NumberOfBadGuyTypes + NumberOfGoodGuyTypes + NumberOfTargetTypes;
		GameObject[] tempArray = new GameObject[objectArraySize];
		
		int tempCounter = 0;
		for (var i = 0; i < NumberOfBadGuyTypes; i++)
		{
			int incrementNum = i + 1;
			String targetTag = BadGuyTarget + string.Empty + incrementNum;
			tempArray[i] = GameObject.FindWithTag(targetTag);
		}
		// tempCounter is the offset where the next group starts, so groups follow each other with
		// no gaps.
		tempCounter += NumberOfBadGuyTypes;
		for (var j = 0; j < NumberOfGoodGuyTypes; j++)
		{
			int incrementNum = j + 1;
			String targetTag = GoodGuyTarget + string.Empty + incrementNum;
			tempArray[j + tempCounter] = GameObject.FindWithTag(targetTag);
		}
		
		tempCounter += NumberOfGoodGuyTypes;
		
		for (var k=0; k < NumberOfTargetTypes; k++)
		{
			int incrementNum = k + 1;
			String targetTag = TargetName + string.Empty + incrementNum;
			tempArray[k + tempCounter] = GameObject.FindWithTag(targetTag);
		}		
		
		return tempArray;
		
	}
}
