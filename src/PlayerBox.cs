/*
 * Shows the player's highest brain score from GameRecordManager and, when that score is new,
 * reveals a badge that pulses in scale.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class PlayerBox : MonoBehaviour {
	public Text mScoreText;
	public GameObject mNewHighImage;

	void Start() {
		mNewHighImage.SetActive(false);
		UpdateUI();
	}

	public void UpdateUI() {
		mScoreText.text =  GameUtils.ToScoreFormat(GameRecordManager.shared().GetHighBrainScore().brainscore);

		if(GameRecordManager.shared().IsNewBrainScore){

            Sequence sequence = DOTween.Sequence();
            sequence.AppendCallback(() =>
            {
                mNewHighImage.gameObject.SetActive(true);
                // Scales to 1.3 and back at 0.3 seconds per leg for 100 yoyo loops, so the pulse
                // runs about 30 seconds.
                mNewHighImage.transform.DOScale(new Vector3(1.3f, 1.3f, 1.3f), 0.3f).SetLoops(100,LoopType.Yoyo);
            });                  

		}else{
			mNewHighImage.SetActive(false);
		}
	}
}
