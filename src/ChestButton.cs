/*
 * Plays the result-screen chest's Animator states and shows or hides its shine object. When
 * opening finishes, openComplete asks WatchAdForCoins to show the chest menu.
 */
using System.Collections; using System.Collections.Generic; using UnityEngine;  public class ChestButton : MonoBehaviour { public static ChestButton Ins;
 public GameObject chestShine;
 void Awake(){Ins = this;}
 /// <summary>
 /// A click after WatchAdForCoins reports the reward given does nothing.
 /// </summary>
 public void onChestClick(){if(WatchAdForCoins.Ins.rewardGiven)return; ResultScreen.Ins.onChestClick();SoundFX.Ins.Play(SoundFX.Ins.chestOpenSnd); }
 public void openComplete(){WatchAdForCoins.Ins.showChestMenu();}
 /// <summary>
 /// The shine is hidden before the entrance replays, so a reset chest starts without it.
 /// </summary>
 public void resetChest(){hideShine();GetComponent<Animator>().Play("ChestEntrance");}
 public void dismissChest(){GetComponent<Animator>().Play("Exit");}
 public void showShine(){chestShine.SetActive(true);}
 public void hideShine(){chestShine.SetActive(false);}}
