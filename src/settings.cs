/*
 * Holds menu choices in one static Selections instance that the menu scripts read and write, so
 * choices made in one scene are still there in later scenes.
 */
using UnityEngine;

public static class settings {
	public class Selections {
		public int leftDownCorner = 5;
		public int rightDownCorner = 5;
		public int leftUpCorner = 5;
		public int rightUpCorner = 5;
		
		public GameObject level;
		public bool P1selected = false;
		public bool P2selected = false;
		public bool P3selected = false;
		public bool P4selected = false;
		public bool visitedLevelSelection = false;

        /// <summary>
        /// gameMode, startBeltStr and teams must equal the names of the toggle button objects,
        /// since the toggles compare object names against them.
        /// </summary>
        public string gameMode = "duel";
        public Color startBelt = Color.white;
		public string startBeltStr = "white";
        public int goalLimit = 5;
        public string teams = "noTeams";
		
		// Level selction
		public int rotationIndexLeft = 2;
		public int rotationIndexRight = 2;
		public Vector3 buttonLeftOriginalPos = new Vector3(0,0,0);
		public Vector3 buttonLeftCurrentPos = new Vector3(0,0,0);
		public Vector3 buttonLeftRotation = new Vector3(0,0,0);
		public Vector3 buttonRightOriginalPos = new Vector3(0,0,0);
		public Vector3 buttonRightCurrentPos = new Vector3(0,0,0);
		public Vector3 buttonRightRotation = new Vector3(0,0,0);
    }
    public static Selections selections;
}
