/*
 * When go is set, Start loads every Generality record, reports any name or surname with
 * surrounding whitespace, and counts each name per gender and each surname in dictionaries keyed
 * by the exact text. LogResults then turns those counts and the unisex list into one report, and
 * the elapsed time is logged last. Nothing is written back to the data service.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Lists duplicate names per gender, duplicate surnames, names used for both genders, and untrimmed
/// values.
/// </summary>
public class GeneralityDatabaseTest : MonoBehaviour
{
    public bool go;

    void Start()
    {
        if (!go) { return; }

        // Environment.TickCount is in milliseconds, so the difference logged at the end covers the
        // database load as well as the counting and logging.
        int mil = Environment.TickCount;

        List<Generality> generalities = DatabaseManager.Instance.DataService.FindAllGenerality();

        Dictionary<string, int> maleNames = new Dictionary<string, int>();
        Dictionary<string, int> femaleNames = new Dictionary<string, int>();
        Dictionary<string, int> surnames = new Dictionary<string, int>();
        List<string> unisexNames = new List<string>();

        foreach (Generality generality in generalities)
        {
            string name = generality.Name;
            // Calling Trim on a null Name or Surname would throw. A name such as " Anna" is
            // reported here but still counted under its untrimmed text, so it becomes a separate
            // key from "Anna".
            if (name != name.Trim())
            {
                Debug.LogError("Name -" + name + "- has to be trimmed");
            }

            string surname = generality.Surname;
            if (surname != surname.Trim())
            {
                Debug.LogError("Surname -" + surname + "- has to be trimmed");
            }

            // Every gender other than M is counted with female names.
            if (generality.Gender == Gender.M)
            {
                // The first occurrence stores 1 and later ones add 1, so three male records named
                // "Marco" leave a count of 3.
                if (maleNames.ContainsKey(name))
                {
                    maleNames[name] = maleNames[name] + 1;
                }
                else
                {
                    maleNames[name] = 1;
                }
            }
            else
            {
                if (femaleNames.ContainsKey(name))
                {
                    femaleNames[name] = femaleNames[name] + 1;
                }
                else
                {
                    femaleNames[name] = 1;
                }
            }

            // A name is added once, when it first appears in both maps.
            if (maleNames.ContainsKey(name) && femaleNames.ContainsKey(name) && !unisexNames.Contains(name))
            {
                unisexNames.Add(name);
            }

            // Surnames are counted across both genders in one dictionary.
            if (surnames.ContainsKey(surname))
            {
                surnames[surname] = surnames[surname] + 1;
            }
            else
            {
                surnames[surname] = 1;
            }
        }

        // The three dictionaries and the list are only read after this point.
        LogResults(maleNames, femaleNames, surnames, unisexNames);

        Debug.Log("Total time in ms: " + (Environment.TickCount - mil));
    }

    /// <summary>
    /// Each dictionary is sorted by count. OrderByDescending is stable, so equal counts keep the
    /// dictionary's enumeration order.
    /// </summary>
    private static void LogResults(Dictionary<string, int> maleNames, Dictionary<string, int> femaleNames, Dictionary<string, int> surnames, List<string> unisexNames)
    {
        string log = "Tested all generalities!\n";

        // Only names seen more than once are listed, most frequent first.
        foreach (KeyValuePair<string, int> entry in maleNames.OrderByDescending(entry => entry.Value))
        {
            // A count of 1 is the normal case and is left out of the report.
            if (entry.Value > 1)
            {
                log += "Male name " + entry.Key + " occurred " + entry.Value + " times.\n";
            }
        }

        log += "\n";

        foreach (KeyValuePair<string, int> entry in femaleNames.OrderByDescending(entry => entry.Value))
        {
            if (entry.Value > 1)
            {
                log += "Female name " + entry.Key + " occurred " + entry.Value + " times.\n";
            }
        }

        log += "\n";

        foreach (KeyValuePair<string, int> entry in surnames.OrderByDescending(entry => entry.Value))
        {
            if (entry.Value > 1)
            {
                log += "Surname " + entry.Key + " occurred " + entry.Value + " times.\n";
            }
        }

        log += "\n";

        // Unisex names appear in the order they were found. An empty list leaves only the label.
        log += "Unisex names: " + string.Join(", ", unisexNames);

        Debug.Log(log);
    }
}
