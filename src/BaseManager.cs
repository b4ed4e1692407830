/*
 * Lays out the playing board for the current base. Vertex buttons, flames and spell dots are
 * placed on the positions of vertexPosList[Game.c_Base - 1], and the ring image comes from the
 * current hero. setBase stores the base and its vertex count in Game first, because every layout
 * method reads Game.c_Base and Game.c_Base_value. c_SpellDots holds the dots active for the
 * current base, and the show, hide and pause methods iterate over it.
 */
using System.Collections.Generic;
using UnityEngine;

public class BaseManager : MonoBehaviour {
	public static BaseManager Ins;

	[Header("Vertex Positions")]
	public List<VertexPositions> vertexPosList;

	[Header("Vertex Buttons")]
	public List<GameObject> vertexButtonList;
	
	[Header("Flames")]
	public List<Transform> flameList;

	[Header("Spell Dots")]
	public List<Transform> spellDotsList;
	private List<GameObject> c_SpellDots;

	[Header("Ring Images")]
	public SpriteRenderer RingImg;
	public List<Sprite> ringImageList;

	public bool baseChanged = false;

	/// <summary>
	/// Initialised from Game.c_Base when the component is created; setBase overwrites it.
	/// </summary>
	public int oldBase = Game.c_Base;


	[Header("Color alphas")]
	public Color colorAlphaFull;
	public Color colorAlphaMedium;

	// Monobehaviour
	void Awake(){
		Ins = this;
		c_SpellDots = new List<GameObject>();
	}
	
	public void setBase(int _base){
		oldBase = _base;
		Game.c_Base = _base;
		// The vertex count is base + 3, so base 2 gives 5 vertices. A base outside 1 to 5 leaves
		// c_Base_value unchanged.
		switch (_base) {
		case 1: 
			Game.c_Base_value = 4;
			break;
		case 2:
			Game.c_Base_value = 5;
			break;
		case 3:
			Game.c_Base_value = 6;
			break;
		case 4:
			Game.c_Base_value = 7;
			break;
		case 5:
			Game.c_Base_value = 8;
			break;
		}

		// While baseChanged is set, only the Game values change and the board is not rebuilt.
		if(baseChanged){
			return;
		}

		setBaseElements();
	}

	public void setBaseElements(){
		setUpButtons();
		setUpRingImage();
		setUpFlames();
		setSpellDots();
		CardsManager.Ins.setCard(Game.c_Base);
	}

	public void setUpRingImage(){
		RingImg.sprite = LevelManager.Ins.CurrentHero.mHeroElements.ringImageList[Game.c_Base-1];
	}

	public void setUpRingImage(int _pos){ // Used only for animation
		RingImg.sprite = LevelManager.Ins.CurrentHero.mHeroElements.ringImageList[_pos];
	}

	public void setUpButtons(){
		for(int i = 0; i< vertexButtonList.Count; i++){
			vertexButtonList[i].SetActive(false);
			// Only the first c_Base_value buttons are shown; the rest stay hidden by the
			// SetActive(false) above.
			if(i < Game.c_Base_value){
				vertexButtonList[i].SetActive(true);
				vertexButtonList[i].transform.position = vertexPosList[Game.c_Base-1].getPosition(i);
			}
		}
	}

	public void deactivateButtons(){
		for(int i = 0; i< vertexButtonList.Count; i++){
			vertexButtonList[i].SetActive(false);
		}
	}

	public void setUpFlames(){
		for(int i = 0; i < Game.c_Base_value; i++){
			Vector3 pos = vertexPosList[Game.c_Base-1].getPosition(i);
			pos.z = -7f;
			flameList[i].position = pos;
		}
	}

	public void setSpellDots(){
		// The list is rebuilt from scratch so that dots from a larger previous base do not stay in
		// it.
		c_SpellDots.Clear();
		for(int i = 0; i < spellDotsList.Count; i++){
			spellDotsList[i].gameObject.SetActive(false);
			if(i < Game.c_Base_value){
				spellDotsList[i].transform.position = vertexPosList[Game.c_Base-1].getPosition(i);
				c_SpellDots.Add(spellDotsList[i].gameObject);
			}
		}
	}

	public void showSpellDots(){
		if(SSManager.Ins.isActive()){
			return;
		}

		for(int i = 0; i < c_SpellDots.Count; i++){
			c_SpellDots[i].SetActive(true);
			c_SpellDots[i].GetComponent<SpriteRenderer>().color = colorAlphaFull;
			c_SpellDots[i].GetComponent<Animator>().Play(Game.getHeroId());
		}
	}

	public void showSpellDots(int[] _gesture){
		if(SSManager.Ins.isActive()){
			return;
		}

		for(int i = 0; i < _gesture.Length; i++){
			
			// Gesture entries are 1-based vertex numbers, so vertex 1 maps to c_SpellDots[0].
			c_SpellDots[ _gesture[i] - 1].SetActive(true);
			c_SpellDots[ _gesture[i] - 1].GetComponent<SpriteRenderer>().color = colorAlphaMedium;
			c_SpellDots[ _gesture[i] - 1].GetComponent<Animator>().Play(Game.getHeroId());
		}
	}

	public void hideSpellDots(){
		for(int i = 0; i < c_SpellDots.Count; i++){
			c_SpellDots[i].SetActive(false);
		}
	}

	/// <summary>
	/// Invoke finds the method by its name after 0.2 seconds, so renaming showSpellDots breaks this
	/// call without a compile error.
	/// </summary>
	public void spellDotsAfterError(){
		// invoke Show Spell Dots
        Invoke("showSpellDots", 0.2f);
	}

	/// <summary>
	/// Returns the live list itself, so callers see later rebuilds made by setSpellDots.
	/// </summary>
	public List<GameObject> getSpellDotList(){
		return c_SpellDots;
	}

	public void pauseSpellDotsAnim(){
		for(int i = 0; i < c_SpellDots.Count; i++){
			// Restarts the hero animation before setting its speed to zero, so the dots freeze on
			// that state.
			c_SpellDots[i].GetComponent<Animator>().Play(Game.getHeroId());
			c_SpellDots[i].GetComponent<Animator>().speed = 0;
		}
	}

	public void unpauseSpellDotsAnim(){
		for(int i = 0; i < c_SpellDots.Count; i++){
			c_SpellDots[i].GetComponent<Animator>().speed = 1;
		}
	}
	
}
