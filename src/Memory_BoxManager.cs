/*
 * Lays out the memory boxes in a grid and deals animals to them in pairs. activateBox picks column
 * count and cell size from the screen orientation, then derives each box's column and row from its
 * array index.
 */
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class Memory_BoxManager : MonoBehaviour
{

	public Memory_Box[] boxes;
	public int pcNumCol;
	public int mobileNumCol;
	
	private GridLayoutGroup layout;
	private bool isPC;
	public int pcCellSize;
	public int mobileCellSize;
	public int numCol;
	public bool layoutActive = true;
	
	/// <summary>
	/// The steps must run in this order: layout is fetched before it is configured, and numCol is
	/// set before it is used for columns, which in turn come before rows.
	/// </summary>
	public void activateBox(bool isActive){
		layout = GetComponent<GridLayoutGroup>();
		isPC = SettingsManager.settings.isPC;
		setNumCol ();
		changeBoxSize ();
		setBoxCol ();
		setBoxRow ();
		gameObject.SetActive (isActive);
	}

	/// <summary>
	/// Fisher-Yates shuffles twelve indices, keeps the first half-box-count of them as animals,
	/// places each in box i and box i+half, then shuffles across all boxes. For example, 12 boxes
	/// give 6 animals, each appearing twice; more than 24 boxes would overrun the twelve indices.
	/// </summary>
	public void Shuffle (){
		int[] temp = new int[12] {
			0,1,2,3,4,5,6,7,8,9,10,11
		};

		for(int i = 0;i < temp.Length; i++){
			int tmp = temp[i];
			int r = Random.Range(i, temp.Length);
			temp[i] = temp[r];
			temp[r] = tmp;
		}

		MemoryGameManager.Animal[] animals = new MemoryGameManager.Animal[boxes.Length/2];
		for (int j = 0; j < animals.Length; j++) {
			animals[j] = (MemoryGameManager.Animal) temp[j];
		}

		for (int i = 0; i < boxes.Length/2; i++) {
				boxes[i].animalStored = animals[i];
			boxes[i+boxes.Length/2].animalStored = animals[i];
		}

		for (int i = 0; i < boxes.Length; i++) {
			MemoryGameManager.Animal tmp = boxes[i].animalStored;
			int r = Random.Range(i, boxes.Length);
			boxes[i].animalStored = boxes[r].animalStored;
			boxes[r].animalStored = tmp;
		}
	}

	void changeBoxSize(){
		if (Screen.width > Screen.height) {
			layout.cellSize = new Vector2 (pcCellSize, pcCellSize);
		} else {
			layout.cellSize = new Vector2 (mobileCellSize, mobileCellSize);
		}
	}

	void setNumCol(){
		if (Screen.width > Screen.height) {
			numCol = pcNumCol;
		} else {
			numCol = mobileNumCol;
		}
		layout.constraintCount = numCol;
	}

	void setBoxCol(){
		for (int i = 0; i < boxes.Length; i++) {
			// numCol must be positive; with numCol 4, box 5 gets column 1.
			boxes[i].col = i % numCol;
		}
	}
	
	/// <summary>
	/// Starts a new row whenever the column wraps back to 0, so with 4 columns boxes 0-3 get row 0
	/// and boxes 4-7 get row 1.
	/// </summary>
	void setBoxRow(){
		int tmpRow = 0;
		for (int i = 0; i < boxes.Length; i++) {
			if(i != 0 && boxes[i].col == 0)
				tmpRow++;
			boxes[i].row = tmpRow;
		}
	}

	/// <summary>
	/// Needs activateBox to have run first, because that is where layout is set; disabling the
	/// group stops it repositioning the boxes.
	/// </summary>
	public void TurnLayoutOff(){
		layoutActive = false;
		layout.enabled = false;
	}
}
