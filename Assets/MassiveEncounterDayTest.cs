/*
 * When go is set, repeatedly asks the encounter service for the next encounter day in one
 * district, starting at day 0. It continues until the returned day passes daysToTest. It then logs
 * the number of encounters, the share of days with one and the average spacing, leaving the first
 * DAYS_IGNORED_FOR_DATA days out of the day count.
 */
using System;
using UnityEngine;

public class MassiveEncounterDayTest : MonoBehaviour
{
 public bool go;
 public int daysToTest = 2000;
 public District district = District.SUBURB;

 private const int DAYS_IGNORED_FOR_DATA = 4;

 private void Start()
 {
  if (!go) return;
  
  var startTime = Environment.TickCount;
  var numberOfEncounters = 0;
  var nextEncounterLog = "Encounter on: ";

  var dayCounter = 0;
  while (dayCounter <= daysToTest)
  {
   dayCounter = EncounterGeneratorService.GenerateNextEncounterDay(dayCounter, district);
   // The call that overshoots daysToTest ends the loop, and its day is neither counted nor logged.
   if (dayCounter <= daysToTest)
   {
    numberOfEncounters++;
    nextEncounterLog += dayCounter + ",";
   }
  }

  // Both figures use daysToTest minus the ignored days. With 2000 days and 400 encounters, that is
  // 1996 days, or about 4.99 days per encounter.
  var percentageString = TestUtils.GetPercentageString(numberOfEncounters, daysToTest - DAYS_IGNORED_FOR_DATA);
  var averageString = TestUtils.GetAverageString(daysToTest - DAYS_IGNORED_FOR_DATA, numberOfEncounters, false);
  Debug.Log("Generated " + daysToTest + " days in district " + district + " with " + numberOfEncounters 
   + " encounters, " + percentageString + " days with an encounter, average " + averageString + " days per encounter. **IGNORING first "
   + DAYS_IGNORED_FOR_DATA + " day(s) for data!**\n"
   + nextEncounterLog + "\n\n");
  
  Debug.Log("Total time in ms: " + (Environment.TickCount - startTime));
 }
}
