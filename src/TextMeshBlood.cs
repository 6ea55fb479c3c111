/*
 * Floating number popup: type 0 shows blood as plain text, rises one unit and grows to 1.3 scale;
 * other types show it with a plus sign and rise half a unit. Either way it destroys its own object
 * after half a second.
 */
using UnityEngine;
using DG.Tweening;
using DG;

public class TextMeshBlood : MonoBehaviour {
	public tk2dTextMesh texhMeshBlood;
	public int blood;
	public int typeoftext;
	void Start()
	{
		if(typeoftext==0){
			texhMeshBlood.text = blood.ToString();
			texhMeshBlood.ToString();
			transform.DOMoveY(transform.position.y + 1f, 0.5f).SetEase(Ease.Linear).OnComplete(Destroygameobj);
			transform.DOScale(1.3f, 0.5f).SetEase(Ease.Linear);
		}
		else{
			texhMeshBlood.text = "+" + blood.ToString();
			texhMeshBlood.ToString();
			transform.DOMoveY(transform.position.y + 0.5f, 0.5f).SetEase(Ease.Linear).OnComplete(Destroygameobj);
		}
	}
	void Destroygameobj(){
		Destroy (gameObject);
	}
}
