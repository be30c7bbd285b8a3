/*
 * Shows one side's dice and keeps their values and total, then decides hits and criticals against
 * the other side. setDiceResults fills the displays and the stored values, doesHit and
 * guaranteedHitVsDiceCount read those values, and setBigIndex enlarges the die being compared.
 * fitnessBonus is set from outside and shifts every die in the comparisons.
 */
using UnityEngine;
using System.Collections;

public class GACombatDiceResults : MonoBehaviour 
{
    public GADiceDisplay[] dice;

    public int total;
    /// <summary>
    /// +1 after a passed fitness roll, -1 after a failed one, and 0 otherwise.
    /// </summary>
    public int fitnessBonus;
    
    /// <summary>
    /// The values are kept apart from the displays, so reset hides the dice but keeps their values.
    /// </summary>
    ArrayList currentResults = new ArrayList();

    public float smallSpacing           = 50.0f;
    public float bigSpacing             = 75.0f;
    public float bigIndexPixelShift     = 5.0f;
    public float smallZeroIndexShift    = 10.0f;

    /// <summary>
    /// Shows six fixed results, then enlarges the die at index 4 a second later.
    /// </summary>
    public void test()
    {
        reset();

        ArrayList results = new ArrayList();

        results.Add(6);
        results.Add(6);
        results.Add(5);
        results.Add(3);
        results.Add(3);
        results.Add(1);

        setDiceResults(results);
        
        Invoke("test2",1.0f);
    }

    public void test2()
    {
        setBigIndex(4);
    }

    public void reset()
    {
        gameObject.setChildrenActive(false);        
    }

    /// <summary>
    /// Dice are laid out left to right: small dice sit 6 units lower with smallSpacing between
    /// them, and the big die gets bigSpacing. Its extra pixel shift is undone after placing it, so
    /// the dice after it do not inherit the shift.
    /// </summary>
    public void setBigIndex(int bigIndex)
    {
        Vector3 nextPosition = Vector3.zero;
       
        for(int i = 0; i < dice.Length; i++)
        {
            if(i == bigIndex)
            {
                if(i != 0)
                {
                    nextPosition.x += bigSpacing;
                }

                nextPosition.y = 0.0f;

                dice[i].isSmall = false;

                nextPosition.x += bigIndexPixelShift;
                dice[i].gameObject.transform.localPosition = nextPosition;
                nextPosition.x -= bigIndexPixelShift;
                
            }
            else
            {
                if(i == 0)
                {
                    nextPosition.x += smallZeroIndexShift;
                }
                else
                {
                    nextPosition.x += smallSpacing;
                }

                nextPosition.y = -6.0f;

                dice[i].isSmall = true;
                dice[i].gameObject.transform.localPosition = nextPosition;
            }
            
            dice[i].redraw();
        }

    }

    public int resultAtIndex(int index)
    {
        // An index past the rolled dice reads as 0, which doesHit treats as a missing die.
        if(currentResults.Count <= index)
        {
            return 0;
        }
        else
        {
            return (int)currentResults[index];
        }
    }

    public void setDiceResults(ArrayList results)
    {

        currentResults.Clear();

        total = 0;

        for(int i = 0; i < results.Count; i++)
        {
            dice[i].setValue((int)results[i]);
            dice[i].gameObject.SetActive(true);
            
            currentResults.Add((int)results[i]);

            total += (int)results[i];
        }

        BBAchievementController.instance.diceDidRollWithResults(results);

        setBigIndex(0);
    }
    public bool guaranteedHitVsDiceCount(int diceCount)
    {
        // A negative fitness bonus rules out a critical.
        if(fitnessBonus < 0)
        {
            return false;
        }

        int sixCount = 0;

        for(int i = 0; i < currentResults.Count; i++)
        {
            if((int)currentResults[i] == 6)
            {
                sixCount ++;
            }
        }

        if((fitnessBonus > 0) && (sixCount > 0))
        {
            return true;
        }

        // A critical needs more sixes than the defender has dice, or exactly as many while rolling
        // more dice than the defender. Against 2 dice, 6, 6, 4 qualifies and 6, 6 does not.
        if(sixCount > diceCount)
        {
            return true;
        }
        else if((sixCount == diceCount) && (currentResults.Count > diceCount))
        {
            return true;
        }

        return false;
    }

    public bool doesHit(GACombatDiceResults otherDice)
    {

        // Compares pairs from the highest die down, and the first unequal pair decides. A missing
        // opposing die, or a 1 reduced to 0 by a -1 bonus, counts as a hit, and if every pair ties
        // the attack misses. For example, 6, 4 against 6, 3 hits on the second pair.
        for(int i = 0; i < currentResults.Count; i++)
        {
            setBigIndex(i);
            otherDice.setBigIndex(i);

            int dieResult1   = (int)currentResults[i] + fitnessBonus;

            int dieResult2 = otherDice.resultAtIndex(i) + otherDice.fitnessBonus;
            
            if(dieResult2 == 0)
            {
                return true;
            }
            else if(dieResult2 < dieResult1)
            {
                return true;
            }
            else if(dieResult2 > dieResult1)
            {
                return false;
            }
        }

        return false;
    }

}
