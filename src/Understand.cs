/*
 * Implements a rule-guessing game over triples of numbers from 1 to 7. UnderstandCheck decides
 * whether a triple meets the rule of level lv, and Solution returns that rule's text. NewTest and
 * Example draw random triples and filter them through UnderstandCheck to build a mixed test set or
 * one passing and one failing example.
 */
using System.Collections.Generic;
using UnityEngine;

public static class Understand
{

    /// <summary>
    /// Levels 1 to 7 each test one rule on triple[0..2]; any other level accepts every triple.
    /// </summary>
    public static bool UnderstandCheck(List<int> triple, int lv)
    {
        if (lv == 1)
        {
            return triple[1] > triple[0] && triple[1] < triple[2];
        }
        else if (lv == 2)
        {
            return (triple[0] != triple[1]) && (triple[1] != triple[2]) && (triple[2] != triple[0]);
        }
        else if (lv == 3)
        {
            return triple[0] == triple[1] + triple[2] || triple[1] == triple[0] + triple[2] || triple[2] == triple[0] + triple[1];
        }
        else if (lv == 4)
        {
            // Middle value strictly below both neighbours or strictly above both: (3,1,5) and
            // (2,6,4) pass, (1,3,5) fails.
            return triple[1] < triple[0] && triple[1] < triple[2] || triple[1] > triple[0] && triple[1] > triple[2];
        }
        else if (lv == 5)
        {
            return (triple[0] % 2 == 1) && (triple[1] % 2 == 1) && (triple[2] % 2 == 1);
        }
        else if (lv == 6)
        {
            int aboveFour = 0, belowFour = 0;
            foreach (int num in triple)
            {
                // A 4 counts toward neither side, so any triple containing 4 fails.
                if (num > 4) aboveFour++;
                else if (num < 4) belowFour++;
            }
            return aboveFour == 3 || belowFour == 3;
        }
        else if (lv == 7)
        {
            return (triple[0] + triple[1] + triple[2]) == 12;
        }
        return true;
    }
    public static string Solution(int lv)
    {
        if (lv == 1)
        {
            return ("enlarge de sequence");
        }
        else if (lv == 2)
        {
            return ("all be different");
        }
        else if (lv == 3)
        {
            return ("some 2 number de plusness equal other number");
        }
        else if (lv == 4)
        {
            return ("y be alone most or alone least");
        }
        else if (lv == 5)
        {
            return ("no number be 2 de multiplyness");
        }
        else if (lv == 6)
        {
            return ("all morethan 4 or all lessthan 4");
        }
        else if (lv == 7)
        {
            return ("all de plusness be 12");
        }
        return "";
    }
    public static List<List<int>> NewTest(int lv)
    {
        List<List<int>> testCases = new List<List<int>>();
        int passCount = 0;
        do
        {
            testCases = new List<List<int>>();
            passCount = 0;
            // Seven triples per try, with values from Random.Range(1, 8), which excludes 8; the
            // set is redrawn until it holds at least one passing and one failing triple.
            for (int i = 0; i < 7; i++)
            {
                List<int> l = new List<int> { Random.Range(1, 8), Random.Range(1, 8), Random.Range(1, 8) };
                testCases.Add(l);
                if (UnderstandCheck(l, lv))
                {
                    passCount++;
                }
            }
        } while (passCount == 0 || passCount == 7);

        return testCases;
    }
    public static List<List<int>> Example(int lv)
    {
        List<int> failing = new List<int>();
        List<int> passing = new List<int>();
        do
        {

            failing = new List<int> { Random.Range(1, 8), Random.Range(1, 8), Random.Range(1, 8) };

        } while (UnderstandCheck(failing, lv));
        do
        {
            passing = new List<int> { Random.Range(1, 8), Random.Range(1, 8), Random.Range(1, 8) };
        } while (!UnderstandCheck(passing, lv));
        // Passing example first, failing second.
        List<List<int>> examples = new List<List<int>>();
        examples.Add(passing);
        examples.Add(failing);
        return examples;


    }
}
