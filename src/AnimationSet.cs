using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Picks one animation at random, weighted by each entry's weight. Weights 1 and 3 give chances of
/// 1 in 4 and 3 in 4.
/// </summary>
[System.Serializable]
public class AnimationSet
{
	public string identifier;
	public AnimationInstance[] anims;

	public AnimationSet(string _identifier, AnimationInstance[] _anims)
	{
		this.identifier = _identifier;
		this.anims = _anims;
	}

	public AnimationInstance GetRandomAni()
	{
		// An empty set logs an error and returns null.
		if (anims.Length == 0)
		{
			Debug.LogError("no animations defined in this set");
			return null;
		}

		List<int> indexList = new List<int>();
		for (int i = 0; i < anims.Length; ++i)
		{
			AnimationInstance animInst = anims[i];

			// in case ani weight is higher than one: add the ani multiple times to the potential list
			for (int weight = 0; weight < animInst.weight; ++weight)
				indexList.Add(i);
		}
		int randInt = Random.Range(0, indexList.Count);
		int chosenAniInd = indexList[randInt];
		return anims[chosenAniInd];
	}
}
