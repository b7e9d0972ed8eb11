/*
 * Static helpers that map a floor to its ward ids and find patientScript objects by wardId,
 * scanning every patientScript in the scene on each call.
 */
using UnityEngine;
using System.Collections.Generic;

public class FindAnimalOnBedScript {
	public FindAnimalOnBedScript() {
	}

	private static bool useCount = true;
	private static Dictionary<int, patientScript> lastAnimatedLookup;
	private static Dictionary<int, int> animatedAmountsLookup;

	// find all animals that is on the floor.
	public static List<patientScript> findPatientsOnFloor (int floor)
	{
		// Floor 0 has no wards, so an empty list is returned.
		if (floor == 0) {
			return new List<patientScript>();
		}

		// there are 2 wards per floor.
		floor --;
		floor *= 2;
	
		List<patientScript> ret = new List<patientScript> ();
		addAnimalByWard (floor, ref ret);
		addAnimalByWard (floor + 1, ref ret);
	
		return ret;
	}

	/// <summary>
	/// Calls showSatisfiedMood on each animal whose wardId equals the given id, and does nothing
	/// when none match.
	/// </summary>
	public static void showSatisfiedOnWard(int wardId) {
		patientScript[] animals = (patientScript[])GameObject.FindObjectsOfType (typeof(patientScript));
		
		foreach (patientScript animal in animals) {
			if (animal.wardId == wardId) {
				animal.showSatisfiedMood ();
			}
		}
	}
	
	// find all animals of the specified ward.
	private static void addAnimalByWard (int ward, ref List<patientScript> ret)
	{
		patientScript[] animals = (patientScript[])GameObject.FindObjectsOfType (typeof(patientScript));
		
		foreach (patientScript animal in animals) {
			if (animal.wardId == ward) {
				ret.Add(animal);
			}
		}
	}
}
