/*
 * Saves and loads game state in gameData.xml under the persistent data path. SaveData writes the
 * whole file from the scene's MainGameScript and from BookScript.stickers, and LoadData rebuilds
 * the animals, stickers and floor from it. saveStickers and MiniGameUpdate each rewrite one
 * section of a file that already exists. The readers find sections by their position under the
 * root, so the child order built in SaveData is the file format.
 */
using UnityEngine;
using System;
using System.IO;
using System.Xml;
using System.Collections.Generic;

public class DataPersistence : MonoBehaviour {

	private const string gameDataStr = "GameData";
	private const string userStatisticsStr = "UserStatistics";
	private const string stickerStr = "Stickers";
	private const string onFloorStr = "onFloor";
	private const string onWardStr = "onWard";
	private const string lastFloorStr = "lastFloorIndex";
	private const string trashStr = "trash";

	/// <summary>
	/// Looked up from the scene again by SaveData and LoadData on each call.
	/// </summary>
	private static MainGameScript gameScript;

	/// <summary>
	/// When gameFinished is true, removes the first onWard entry with a matching patientId. The
	/// file is saved either way, and nothing happens if there is no file.
	/// </summary>
	public static void MiniGameUpdate(int patientId, bool gameFinished)
	{
		if (!File.Exists (Path.Combine(Application.persistentDataPath, "gameData.xml"))) {
			return;
		}
		XmlDocument xDoc = new XmlDocument ();
		xDoc.XmlResolver = null;
		xDoc.Load (Path.Combine(Application.persistentDataPath, "gameData.xml"));
		// Child 3 of the root is onWard, in the order SaveData appends.
		XmlNode rootNode = xDoc.FirstChild.ChildNodes [3];

		foreach (XmlElement node in rootNode.ChildNodes) {
			if (Int32.Parse (node.Attributes["patientId"].Value) == patientId) {
				if (gameFinished) {
					rootNode.RemoveChild (node);
				}
				// Stops at the first match, so the loop doesn't go on over the list it just
				// changed.
				break;
			}
		}
		xDoc.Save (Path.Combine(Application.persistentDataPath, "gameData.xml"));
	}

	/// <summary>
	/// Builds a new document and overwrites the file, so anything not written here is not kept.
	/// </summary>
	public static void SaveData()
	{
		gameScript = (MainGameScript)FindObjectOfType (typeof(MainGameScript));
		Debug.Log ("creating doc");

		XmlDocument xDoc = new XmlDocument ();
		XmlElement rootNode = xDoc.CreateElement (gameDataStr);
		XmlElement userStatistics = xDoc.CreateElement (userStatisticsStr);
		XmlElement sticker = xDoc.CreateElement (stickerStr);
		XmlElement onFloor = xDoc.CreateElement (onFloorStr);
		XmlElement onWard = xDoc.CreateElement (onWardStr);
		XmlElement lastFloorIndex = xDoc.CreateElement (lastFloorStr);
		XmlElement trash = xDoc.CreateElement (trashStr);

		Debug.Log ("appending children");
		// This order fixes the indices the readers use: 0 UserStatistics, 1 Stickers, 2 onFloor, 3
		// onWard, 4 lastFloorIndex, 5 trash.
		rootNode.AppendChild (userStatistics);
		rootNode.AppendChild (sticker);
		rootNode.AppendChild (onFloor);
		rootNode.AppendChild (onWard);
		rootNode.AppendChild (lastFloorIndex);
		rootNode.AppendChild (trash);
		userStatistics.SetAttribute("what_what", "no_no");

		//save animals
		Debug.Log ("saving animals");
		int count = 0;
		foreach (GameObject obj in gameScript.allAnimals) {
			patientScript tmpScript = obj.GetComponent<patientScript>();
			// Readers walk the children whatever their element names are, so the numbering in
			// names carries no data.
			XmlElement animal = xDoc.CreateElement("Animal" + (count++));
			// A negative wardId sends the animal to onFloor without a wardId attribute. Any other
			// value sends it to onWard with one. Enum values are stored by name and read back with
			// Enum.Parse.
			if (tmpScript.wardId < 0) {
				animal.SetAttribute("type", Enum.GetName (typeof (MiniGameAnimal), tmpScript.animalType));
				animal.SetAttribute("patientId", tmpScript.patientId.ToString ());
				animal.SetAttribute("gameType", Enum.GetName (typeof (patientScript.GameType), tmpScript.gameType));
				animal.SetAttribute("sitId", tmpScript.sitId.ToString ());
				count ++;
				Debug.Log(count + "aaa");
				onFloor.AppendChild(animal);
			}
			else {
				animal.SetAttribute("type", Enum.GetName (typeof (MiniGameAnimal), tmpScript.animalType));
				animal.SetAttribute("wardId", tmpScript.wardId.ToString ());
				animal.SetAttribute("patientId", tmpScript.patientId.ToString ());
				animal.SetAttribute("sitId", tmpScript.sitId.ToString ());
				animal.SetAttribute("gameType", Enum.GetName (typeof (patientScript.GameType), tmpScript.gameType));
				
				onWard.AppendChild(animal);
			}
		}
		
		count = 0;
		//saving stickers
		Debug.Log ("saving stickers");
		// If stickers is still null, the Stickers section is left empty.
		if (BookScript.stickers != null) {
			foreach (StickerData stickerData in BookScript.stickers) {
				XmlElement stckr = xDoc.CreateElement("sticker" + (count++));
				stckr.SetAttribute("frame", stickerData.frame.ToString());
				// Floats are written with ToString and read with float.Parse, both in the current
				// culture.
				stckr.SetAttribute("x", stickerData.x.ToString());
				stckr.SetAttribute("y", stickerData.y.ToString());
				stckr.SetAttribute("z", stickerData.z.ToString());
				sticker.AppendChild(stckr);
			}
		}
		
		//saving last floor
		Debug.Log ("saving floor");
		// Read back by LoadData and passed to GoToStair.
		lastFloorIndex.SetAttribute ("floor", gameScript.bsb.story.ToString ());

		// save main appending node
		xDoc.AppendChild (rootNode);

		// save to file
		string dataPath = Path.Combine(Application.persistentDataPath, "gameData.xml");
		Debug.Log("saving to " + dataPath);


		xDoc.Save (dataPath);
	}

	/// <summary>
	/// Rewrites only the Stickers section, child 1, of an existing file from BookScript.stickers.
	/// BookScript calls it when the book closes, and nothing happens if the file is missing.
	/// </summary>
	public static void saveStickers() {
		if (!File.Exists (Path.Combine(Application.persistentDataPath, "gameData.xml"))) {
			return;
		}
		XmlDocument xDoc = new XmlDocument ();
		xDoc.XmlResolver = null;
		xDoc.Load (Path.Combine(Application.persistentDataPath, "gameData.xml"));
		XmlNode stickerList = xDoc.FirstChild.ChildNodes[1];
		// Clears the old sticker children before new ones are written.
		stickerList.RemoveAll ();
		//saving stickers
		int count = 0;
			foreach (StickerData stickerData in BookScript.stickers) {
				XmlElement sticker = xDoc.CreateElement("sticker" + count++);
				sticker.SetAttribute("frame", stickerData.frame.ToString());
				sticker.SetAttribute("x", stickerData.x.ToString());
				sticker.SetAttribute("y", stickerData.y.ToString());
				sticker.SetAttribute("z", stickerData.z.ToString());
				stickerList.AppendChild(sticker);
			}
		xDoc.Save (Path.Combine(Application.persistentDataPath, "gameData.xml"));
	}

	/// <summary>
	/// Resets the scene to match the file. It destroys every tracked animal, empties the list and
	/// starts a new empty stickers list. Only if the file exists are stickers, animals and the
	/// floor filled back in.
	/// </summary>
	public static void LoadData()
	{
		gameScript = (MainGameScript)FindObjectOfType (typeof(MainGameScript));

		//init allAnimals
		foreach (GameObject obj in gameScript.allAnimals) {
			Destroy(obj);
		}
		// Removing the full count leaves the list empty.
		gameScript.allAnimals.RemoveRange(0, gameScript.allAnimals.Count);

		wardScript[] allWards = (wardScript[])FindObjectsOfType (typeof(wardScript));
		sitScript[] allSits = (sitScript[])FindObjectsOfType (typeof(sitScript));
		//init stickers
		BookScript.stickers = new List<StickerData> ();

		if (File.Exists (Path.Combine(Application.persistentDataPath, "gameData.xml"))) {
			XmlDocument xDoc = new XmlDocument();
			xDoc.XmlResolver = null;
			xDoc.Load (Path.Combine(Application.persistentDataPath, "gameData.xml"));
			XmlNode stickerList = xDoc.FirstChild.ChildNodes[1];
			// Child 2 is the onFloor section.
			XmlNode elevatorList = xDoc.FirstChild.ChildNodes[2];
			XmlNode wardList = xDoc.FirstChild.ChildNodes[3];

			foreach(XmlElement stickerData in stickerList.ChildNodes) {
				StickerData data = new StickerData();
				data.x = float.Parse(stickerData.Attributes["x"].Value);
				data.y = float.Parse(stickerData.Attributes["y"].Value);
				data.z = float.Parse(stickerData.Attributes["z"].Value);
				data.frame = int.Parse(stickerData.Attributes["frame"].Value);

				BookScript.stickers.Add(data);
			}

			//add animals to elevator
			foreach(XmlElement animal in elevatorList.ChildNodes) {
				// The prefab path comes from the type name: type X loads
				// "main/animals/MainXPrefab".
				GameObject obj = (GameObject)Resources.Load("main/animals/Main" + animal.Attributes["type"].Value + "Prefab");
				obj = (GameObject)Instantiate(obj);
				obj.transform.parent = gameScript.transform.root;
				obj.GetComponent<patientScript>().patientId = System.Int32.Parse(animal.Attributes["patientId"].Value);
				obj.GetComponent<patientScript>().sitId = System.Int32.Parse(animal.Attributes["sitId"].Value);

				// A sitId below zero puts the animal in the elevator. Otherwise the animal is
				// moved onto the sit with the same id and that sit is marked taken. If no sit
				// matches, it stays where it was created.
				if (System.Int32.Parse(animal.Attributes["sitId"].Value) < 0)
					gameScript.addAnimalToElevator(obj);
				else {
					foreach (sitScript sit in allSits) {
						if (sit.sitId == System.Int32.Parse(animal.Attributes["sitId"].Value)) {
							obj.transform.position = sit.gameObject.transform.position;
							sit.hasAnimalOn = true;
							break;
						}
					}
				}
				obj.GetComponent<patientScript>().animalType = (MiniGameAnimal) System.Enum.Parse (typeof (MiniGameAnimal), animal.Attributes["type"].Value);
				obj.GetComponent<patientScript>().gameType = (patientScript.GameType) System.Enum.Parse (typeof (patientScript.GameType), animal.Attributes["gameType"].Value);
				gameScript.allAnimals.Add(obj);

			}
			
			foreach (XmlElement animal in wardList.ChildNodes) {
				// Ward animals use "Ward"-prefixed prefabs from a separate resource folder.
				GameObject obj = (GameObject)Resources.Load("MainBuildingWardAnimal/Ward" + animal.Attributes["type"].Value);
				obj = (GameObject)Instantiate(obj);
				obj.transform.parent = gameScript.transform.root;

				obj.GetComponent<patientScript>().sitId = System.Int32.Parse(animal.Attributes["sitId"].Value);
				obj.GetComponent<patientScript>().patientId = System.Int32.Parse(animal.Attributes["patientId"].Value);

				// The animal is placed with getWardPosition and parented to the ward. wardId is
				// set only when a ward with a matching id is found.
				foreach (wardScript ward in allWards) {
					if (ward.wardId == System.Int32.Parse(animal.Attributes["wardId"].Value)) {
						obj.transform.position = MainGameScript.getWardPosition(ward.transform, obj.transform);
						obj.GetComponent<patientScript>().wardId = ward.wardId;
						obj.transform.parent = ward.transform;
						ward.hasAnimal = true;
						break;
					}
				}
				obj.GetComponent<patientScript>().gameType = (patientScript.GameType) System.Enum.Parse (typeof (patientScript.GameType), animal.Attributes["gameType"].Value);
				obj.GetComponent<patientScript>().animalType = (MiniGameAnimal) System.Enum.Parse (typeof (MiniGameAnimal), animal.Attributes["type"].Value);
				gameScript.allAnimals.Add(obj);
			}

			// Runs once all animals exist, so every one of them sends its touches to
			// MainGameScript.
			foreach (GameObject obj in gameScript.allAnimals) {
				obj.GetComponent<UnityInputDetectorBehaviour>().addExternalListener(gameScript.gameObject);
			}

			//loading floors
			gameScript.bsb.GoToStair(System.Int32.Parse(xDoc.FirstChild.ChildNodes[4].Attributes["floor"].Value));
		}

		
	}

}
