/*
 * A lazily created static instance that keeps the last game index, game type, animal type and
 * patient id for as long as the process runs.
 */
using UnityEngine;

public class DataStore {
	public DataStore() {
	}

	private static DataStore ds = null;
	public static DataStore GetInstance() {
		if (ds == null) {
			ds = new DataStore();
			ds.lastGameIndex = 0;
		}
		return ds;
	}

	public int lastGameIndex { get; set;}

	public patientScript.GameType GameType { get; set;}

	public MiniGameAnimal AnimalType { get; set;}

	public int lastPatientId { get; set;}
}
