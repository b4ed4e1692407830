/*
 * Swaps a button's sprite between normal and pressed as pointer events arrive, and dims it while
 * it is not interactable. A press sets wasClicked, so dragging out restores the normal sprite and
 * dragging back in shows the pressed one until release. Every pointer handler does nothing while
 * the attached Button is not interactable.
 */
using System; using System.Collections; using System.Collections.Generic;using TMPro; using UnityEngine; using UnityEngine.UI;using DG.Tweening;  public class CustomButton : MonoBehaviour { //Cuando creo los botones tienen que tener un borde de 15pt y 90% de escala,con 90% los botones de settings y skip no sobrepasan el borde de su contenedor
 /// <summary>
 /// Awake stores the inspector sprite as the normal icon. setInteractable fetches the Button itself
 /// if called before Awake. DOFade with zero duration sets alpha to 1 or 0.5 at once.
 /// </summary>
 [Header("Image")] public Image image; [Header("Icons")] public Sprite pressedIcon; public Sprite mNormalIcon; public Image pressedIconImg; [Header("Text")] public bool haveText; public TextMeshProUGUI text; RectTransform textPos; [Header("Interactable elements")] public Image backgroundImg; public Image iconImg;  bool wasClicked; Button mButton;  void Awake(){mNormalIcon = image.sprite;mButton = GetComponent<Button>();}  void Start(){if(!mButton.interactable){setInteractable(false);}}  public void pointDown(){if(!mButton.interactable){return;}wasClicked = true;image.sprite = pressedIcon;}  public void pointUp(){if(!mButton.interactable){return;}wasClicked = false;image.sprite = mNormalIcon;}  public void pointEnter(){if(!mButton.interactable){return;}if(!wasClicked){return;}image.sprite = pressedIcon;}  public void pointExit(){if(!mButton.interactable){return;}if(!wasClicked){return;}image.sprite = mNormalIcon;}  public void setInteractable(bool _interactable){if(!mButton){mButton = GetComponent<Button>();}if (_interactable){mButton.interactable = true;backgroundImg.DOFade(1f, 0f);if(iconImg){iconImg.DOFade(1f, 0f);}if(text){text.DOFade(1f, 0f);}}else{mButton.interactable = false;backgroundImg.DOFade(0.5f, 0f);if(iconImg){iconImg.DOFade(0.5f, 0f);}if(text){text.DOFade(0.5f, 0f);}}}
 #region BuyBtn
 /// <summary>
 /// changeIcon only stores the sprites; the image keeps its old sprite until updateImages runs.
 /// </summary>
 public void changeIcon(Sprite _normal, Sprite _pressed){mNormalIcon = _normal;pressedIcon = _pressed;}  public void updateImages(){image.sprite = mNormalIcon;}
#endregion
}
