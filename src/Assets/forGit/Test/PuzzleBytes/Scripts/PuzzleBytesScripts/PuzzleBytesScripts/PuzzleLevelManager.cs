/*
 * Lets the player pick one of two level buttons. The choice records the level, shows its child in
 * LevelSequence and plays a chain of tweens: the chosen button slides to local x 0, this object
 * moves to world x 20, and ScalingScreen squashes flat before the puzzle is activated. canClick
 * gates input and stays false after a choice until DoActive sets it again.
 */
using UnityEngine;
using EduUtils.Events;
using EduUtils.Visual;
using DG.Tweening;

public class PuzzleLevelManager : MonoBehaviour {

    public ObjectSequence LevelSequence;
    public GameObject[] Buttons;
    public bool canClick;
    public PuzzleBuilderGame puzzle;
    public GameObject ScalingScreen;
    [HideInInspector]
    public int LevelIndex;
    public int max;
	
    void Start() {
        
        foreach(GameObject button in Buttons)
        {
            // Every button reports to ChooseLevel, and its position in the array decides the
            // level.
            button.GetOrAddComponent<MouseEventSystem>().MouseEvent += ChooseLevel;
        }
    }

    void ChooseLevel(GameObject target, MouseEventType type)
    {
        if(type == MouseEventType.CLICK && canClick == true)
        {
            // A target that is not in Buttons gives -1, which the default case ignores.
            int targetIndex = System.Array.IndexOf(Buttons,target);
            canClick = false;
            switch(targetIndex)
            {   
                case 0:
                    CreateLevel(0);
                    break;
                case 1:
                    CreateLevel(1);
                    break;
                default:
                    break;
            }
        }
    }

    void CreateLevel(int index)
    {
        LevelIndex = index;
        LevelSequence.setCurrentChildIndex(LevelIndex);
        if (index == 0)
        {
            // max is set per level: 7 for index 0, and 11 for any other index.
            max = 7;
            Buttons[index].transform.DOLocalMoveX(0,0.5f,false).OnComplete(delegate()
            {
                this.transform.DOMoveX(20,1f,false).SetEase(Ease.InOutSine).SetDelay(0.5f).OnComplete(delegate()
                {
                    ScalingScreen.transform.DOScaleY(0,0.5f).OnComplete(delegate
                    {
                        // The puzzle appears only after all three tweens finish, because each one
                        // starts from the previous OnComplete.
                        puzzle.gameObject.SetActive(true);
                        ScalingScreen.SetActive(false);
                    });
               });
            });
            // Fades out the other button. The else branch uses index-1, so these paths assume
            // exactly two buttons.
            Buttons[index+1].GetComponent<SpriteRenderer>().DOFade(0,0.2f);
        }
        else
        {
            max = 11;
            Buttons[index].transform.DOLocalMoveX(0,0.5f,false).OnComplete(delegate()
            {
                this.transform.DOMoveX(20,1f,false).SetEase(Ease.InOutSine).SetDelay(0.5f).OnComplete(delegate()
                {
                    ScalingScreen.transform.DOScaleY(0,0.5f).OnComplete(delegate
                    {
                        puzzle.gameObject.SetActive(true);
                        ScalingScreen.SetActive(false);
                    });
                });
                
            });
            Buttons[index-1].GetComponent<SpriteRenderer>().DOFade(0,0.2f);
        }
    }

    public void DoActive()
    {
        canClick = true;
    }
}
