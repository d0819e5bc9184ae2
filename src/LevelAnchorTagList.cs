/*
 * Lists anchor tags in order: AnchorType[j] followed by 1…AnchorTypeCount[j], taking each tag from
 * the object found with it.
 */
using System;
using UnityEngine;


[Serializable]
public class LevelAnchorTagList : MonoBehaviour
{
	public String[] AnchorType;
	public int[] AnchorTypeCount;
	
	public virtual String[] MakeAnchorTagList()
	{
		int anchorArraySize = 0;
		
		// AnchorTypeCount must have an entry for every AnchorType, since both loops index it by j.
		for (int i = 0; i < AnchorTypeCount.Length; i++)
		{
			anchorArraySize += AnchorTypeCount[i];
		}
		
		String[] anchorArray = new String[anchorArraySize];
		
		int tmpCounter = 0;
		// With types {A, B} and counts {2, 1}, the array becomes {A1, A2, B1}.
		for (int j=0; j < AnchorType.Length; j++)
		{

			if (j > 0)
				tmpCounter++;
			for (int k=0; k < AnchorTypeCount[j]; k++)
			{
				if (k > 0)
					tmpCounter++;
				GameObject tmpAnchor = GameObject.FindWithTag (AnchorType[j] + (k + 1).ToString());
				anchorArray[tmpCounter] = tmpAnchor.tag;
			}
		}
		return anchorArray;
	}
}
