/*
 * A randomizer rule that blocks odd numbers and any number already added, counting how many
 * numbers remain.
 */
using EduUtils.GameUtil;
using System;
using System.Collections.Generic;
using UnityEngine;

public class ParRule : IRandomizerRule<int> {

	private int nrLeft;
	List<int> asked = new List<int>();

	int initialNrLeft;

	int lastBlock;

	public ParRule(int min, int max) {
		// Half the range size; for example, min 1 and max 10 gives 10 / 2 = 5.
		nrLeft = (max - min + 1) / 2;
		initialNrLeft = nrLeft;
	}

	#region IRandomizerRule implementation

	public void addBlock (int arg)
	{
		// A repeated number is ignored, so nrLeft drops only once for each number.
		if( asked.Contains(arg))
			return;

		asked.Add(arg);
		--nrLeft;

		lastBlock = arg;
	}

	public int getLastBlock ()
	{
		return lastBlock;
	}

	public int getNumbersLeft ()
	{
		return nrLeft;
	}

	public bool hasNumbersLeft ()
	{
		return nrLeft > 0;
	}

	public bool IsBlocked (int arg)
	{
		return asked.Contains(arg) || arg % 2 != 0;
	}

	public void removeBlock (int arg)
	{
		
		// Odd numbers are never stored in asked, so only even ones restore the count.
		if( arg % 2 == 0) {
			asked.Remove(arg);
			++nrLeft;
		}
	}

	public void Reset ()
	{
		asked = new List<int>();
		nrLeft = initialNrLeft;
	}

	#endregion

}
