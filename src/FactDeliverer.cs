/*
 * Hands out facts for one category. The caller first adds every fact with AddFact.
 * ProcessFactzSaveData then calls Shuffle on allFacts and stacks the facts that the save lists but
 * has not marked found. PopAFact serves those stacked facts first, last pushed first out. After
 * they run out it returns a random fact from the whole set, found facts included, and it returns
 * null only when no facts were added.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FactDeliverer
{
    private Stack<KZFactData> factsRemaining;
    private List<KZFactData> allFacts;

    int category;

    public FactDeliverer(int category)
    {
        factsRemaining = new Stack<KZFactData>();
        allFacts = new List<KZFactData>();

        this.category = category;
    }

    public void AddFact(KZFactData fact)
    {
        allFacts.Add(fact);
    }

    /// <summary>
    /// The stack is filled in allFacts order after the Shuffle call; a fact whose ID is absent from
    /// the save is skipped even though it stays in allFacts.
    /// </summary>
    public void ProcessFactzSaveData(SeasonSaveInfo saveData)
    {
        allFacts.Shuffle< KZFactData>();

        for (int i = 0; i < allFacts.Count; i++)
        {
            bool exists = saveData.Exists(allFacts[i].ID);
            bool wasFound = saveData.WasFound(allFacts[i].ID);
            if (exists && !wasFound)
            {
                PushFact(allFacts[i]);
            }
        }
    }

    private void PushFact(KZFactData fact)
    {
        factsRemaining.Push(fact);
    }

    public KZFactData PopAFact()
    {
        if (factsRemaining.Count > 0)
        {
            return factsRemaining.Pop();
        }
        else
        {
            if (allFacts.Count > 0)
            {
                // The integer overload of Random.Range excludes the upper bound, so with 5 facts
                // the index is 0 to 4.
                return allFacts[UnityEngine.Random.Range(0, allFacts.Count)];
            }
        }
        return null;
    }

    public bool AreNewFactsAvailable()
    {
        return factsRemaining.Count > 0;
    }

    public int GetRemainingFactz()
    {
        return factsRemaining.Count;
    }

    public int GetTotalFactz()
    {
        return allFacts.Count;
    }

    /// <summary>
    /// The share no longer new: 3 left out of 10 gives 0.7. With no facts it is 0/0, which gives
    /// NaN.
    /// </summary>
    public float PercentageCompleted()
    {
        return 1f - (float)factsRemaining.Count / allFacts.Count;
    }
}
