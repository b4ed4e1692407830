using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The ring input: a trace starts on a point, adds a line for every point the finger reaches and
/// is compared with the spell on the card when the finger is lifted.
/// </summary>
public class VertexConnector : MonoBehaviour {

	public static VertexConnector Ins;

	[Header("Line")]
	public LineRenderer lineR;

	public bool isDragging;

	private List<int> shapeNodes;

	void Awake(){
		Ins = this;
		shapeNodes = new List<int>();
	}

	void Update(){
		if(!isDragging){
			return;
		}

		if(Input.GetMouseButton(0)){
			drawLines();
			return;
		}

		endShapeDraw();
	}

	/// <summary>
	/// Called when the main menu enters: a trace left over from the last run is dropped.
	/// </summary>
	public void activateGestireSim(){
		isDragging = false;
		shapeNodes.Clear();
		lineR.positionCount = 0;
	}

	public void startShapeDraw(int _vertex){
		shapeNodes.Clear();
		resetVertices();
		BaseManager.Ins.hideSpellDots();

		isDragging = true;
		addNode(_vertex);
	}

	public void onVertexTouch(int _vertex){
		// A point joins the trace once.
		if(shapeNodes.Contains(_vertex)){
			return;
		}

		addNode(_vertex);
	}

	void addNode(int _vertex){
		shapeNodes.Add(_vertex);
		BaseManager.Ins.vertexButtonList[_vertex - 1].GetComponent<Vertex>().setSelected(true);

		GameObject dot = BaseManager.Ins.getSpellDotList()[_vertex - 1];
		dot.SetActive(true);
		dot.GetComponent<SpriteRenderer>().color = BaseManager.Ins.colorAlphaFull;

		SoundFX.Ins.Play(SoundFX.Ins.flame);
		drawLines();
	}

	/// <summary>
	/// One line through the points reached, plus a loose end that follows the finger.
	/// </summary>
	void drawLines(){
		lineR.positionCount = shapeNodes.Count + 1;
		for(int i = 0; i < shapeNodes.Count; i++){
			lineR.SetPosition(i, BaseManager.Ins.vertexPosList[Game.c_Base - 1].getPosition(shapeNodes[i] - 1));
		}
		Vector3 fingerPos = Input.mousePosition;
		fingerPos.z = lineR.GetPosition(0).z;
		lineR.SetPosition(shapeNodes.Count, fingerPos);
	}

	void endShapeDraw(){
		isDragging = false;
		lineR.positionCount = 0;
		resetVertices();
		BaseManager.Ins.hideSpellDots();

		// A lone point is no trace, and a trace ended after the time ran out counts for nothing.
		if(shapeNodes.Count < 2 || LevelManager.Ins.blockDrawArea){
			return;
		}

		// In soul strike any line strikes.
		if(SSManager.Ins.isActive() || isValidShape()){
			SoundFX.Ins.Play(SoundFX.Ins.spellSuccess);
			LevelManager.Ins.spellSucces();
		}else{
			Debug_M.Log("Spell error: " + string.Join(",", shapeNodes));
			SoundFX.Ins.Play(SoundFX.Ins.spellError);
			CameraShake.Ins.start2Shake();
			BaseManager.Ins.spellDotsAfterError();
		}
	}

	bool isValidShape(){
		int[] nodes = LevelManager.Ins.mValidNodes;

		if(nodes.Length != shapeNodes.Count){
			return false;
		}

		for(int i = 0; i < nodes.Length; i++){
			if(nodes[i] != shapeNodes[i]){
				return false;
			}
		}
		return true;
	}

	void resetVertices(){
		for(int i = 0; i < BaseManager.Ins.vertexButtonList.Count; i++){
			Vertex v = BaseManager.Ins.vertexButtonList[i].GetComponent<Vertex>();
			v.setSelected(false);
			v.cancelEnterEvent();
		}
	}
}
