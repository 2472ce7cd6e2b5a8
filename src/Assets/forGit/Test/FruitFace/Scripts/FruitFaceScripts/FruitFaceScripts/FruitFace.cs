/*
 * Runs a drag-to-face matching game. One face is picked at random from faces and its clip is
 * played. The player picks up items, which then follow the cursor, and clicks the face part with
 * the same name to place each one. A wrong click costs a life from lifeHud and sends the item
 * home, and die(0) runs when lives reach zero. Once the number of matches equals the face's part
 * count, a particle effect plays and die(1) runs when it finishes. A knife can also be carried and
 * clicked onto an item to swap that item for its split halves. canClick gates every mouse handler
 * and is cleared while a match fades in.
 */
using UnityEngine;
using System;
using System.Collections;
using EduUtils.Events;
using EduUtils.Visual;
using EduUtils.GameUtil;
using System.Collections.Generic;
using EduUtils.Sound;
using DG.Tweening;

public class FruitFace : EduUtils.Interface.MainGameScript {

    public AudioClip badFx, goodFX, clickFX;
    public AudioClip[] sounds;

    public EduUtils.GameUtil.LifeHUD lifeHud;

    public ParticleSystemCleaner goodEffectPrefab;

    public GameObject relistenBtn;

    public ObjectSequence faces;

    public GameObject[] items;

    public GameObject[] itemsClickBack;

    public GameObject knife;

    public GameObject reloadButton;

    /// <summary>
    /// Cleared while a correct match fades in and left false after the last match, so no handler
    /// reacts during the end effect.
    /// </summary>
    public bool canClick;

    /// <summary>
    /// The item being carried, which Update moves to the cursor every frame; null while nothing is
    /// carried.
    /// </summary>
    GameObject selectedItem;

    bool knifeSelected;

    Vector3 mousePos;

    Vector3[] itemsInitialPositions;

    /// <summary>
    /// Face parts that drew a wrong click, which FaceItemClicked ignores; it is replaced with an
    /// empty list on every pick-up and every correct match.
    /// </summary>
    List<GameObject> alreadyClicked;

    Vector3 knifeOriginalPosition;

    /// <summary>
    /// Correct matches so far; the game is won when this reaches the child count of the chosen
    /// face.
    /// </summary>
    int faceItemsClicked;

    int soundIndex;

    SoundManager sManager;
    SoundClip badFXClip,goodFXClip,clickFXClip;

    
    SoundClip[] soundFXClips;

    /// <summary>
    /// False while SaySound is playing, so the relisten button cannot restart the clip until it
    /// ends.
    /// </summary>
    bool canPlaySound = true;

    AudibleSound faceSound;
    
    void Start () 
    {

        SoundManager.reset();
        sManager = SoundManager.getInstance();
        badFXClip = sManager.addSound(badFx,"SFX");
        goodFXClip = sManager.addSound(goodFX,"SFX");
        clickFXClip = sManager.addSound(clickFX,"SFX");
        // soundFXClips keeps the order of sounds, so a clip index picks the matching entry of
        // sounds.
        soundFXClips = new SoundClip[sounds.Length];
        for(int i= 0;i<sounds.Length;i++)
        {
            soundFXClips[i]= sManager.addSound(sounds[i],"SFX");
        }
        relistenBtn.GetOrAddComponent<MouseEventSystem>().MouseEvent += RelistenButtonClicked;



		alreadyClicked=new List<GameObject>();
        int randomIndex=UnityEngine.Random.Range(0, faces.children.Length);
        faces.setCurrentChildIndex(randomIndex);

        // The clip index is the face index minus one, clamped at zero: face 3 plays clip 2, while
        // faces 0 and 1 both play clip 0.
        soundIndex = randomIndex-1;
        if(soundIndex<0)
            soundIndex=0;

        // Face parts get their click handler 0.1 s later through a string-named Invoke, so they
        // ignore clicks until then.
        Invoke("AddMouseClickEventToFaceItems",.1f);

        itemsInitialPositions=new Vector3[items.Length];

        // itemsInitialPositions is filled in the same order as items, so Array.IndexOf on an item
        // later finds both its home position and its click-back object.
        for (int i = 0; i < items.Length; i++)
        {
            itemsInitialPositions[i]=items[i].transform.position;
            items[i].GetOrAddComponent<MouseEventSystem>().MouseEvent+=ItemClicked;
        }
        // itemsClickBack must line up with items by index; each entry is shown only while its item
        // is carried, and clicking it sends the item home.
        foreach (GameObject clickBack in itemsClickBack)
        {
            clickBack.AddComponent<MouseEventSystem>().MouseEvent+=ItemClickBackClicked;
        }

        knife.GetOrAddComponent<MouseEventSystem>().MouseEvent+=KnifeClicked;
        knifeOriginalPosition=knife.transform.position;

        reloadButton.AddComponent<MouseEventSystem>().MouseEvent+=ReloadButtonClicked;

        // The face's clip plays once at start, and canClick is set true in the same frame, so
        // clicks are allowed while it plays.
        StartCoroutine(SaySound());


        canClick=true;
    }

    void RelistenButtonClicked (GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.CLICK && canClick == true)
        {
            if(canPlaySound == true)
            {
                StartCoroutine(SaySound());
            }
        }
    }

    /// <summary>
    /// Plays the face clip and holds canPlaySound false for the clip's Length in seconds.
    /// </summary>
    IEnumerator SaySound()
    {
       canPlaySound = false;
        
       faceSound = sManager.Play(soundFXClips[soundIndex]);
       yield return new WaitForSeconds(faceSound.Length);
       faceSound = null;
       canPlaySound = true;
    }

    void ItemClickBackClicked(GameObject target, MouseEventType type)
    {
        if(type==MouseEventType.CLICK && canClick==true)
        {
            MoveBackItem();
        }
    }


    void ReloadButtonClicked(GameObject target, MouseEventType type)
    {
        if(type==MouseEventType.CLICK && canClick==true)
        {
            // Hides items 0 to 7 and shows every item from index 8 on, so items needs at least
            // eight entries.
            for(int i=0;i<=7;i++)
            {
                if(items[i].activeSelf==true)
                {
                    items[i].SetActive(false);
                }
            }
            for(int i=8;i<items.Length;i++)
            {
                if(items[i].activeSelf==false)
                {
                    items[i].SetActive(true);
                }
            }
        }
    }

    void AddMouseClickEventToFaceItems()
    {
        // Each child of the chosen face is itself an ObjectSequence; the handler goes on that
        // sequence's current child, which is the part the player clicks.
        foreach (Transform face in faces.CurrentChild.transform)
        {
            face.gameObject.GetComponent<ObjectSequence>().CurrentChild.AddComponent<MouseEventSystem>().MouseEvent+=FaceItemClicked;
        }
    }

    void KnifeClicked(GameObject target, MouseEventType type)
    {
        if(type==MouseEventType.CLICK && canClick==true)
        {
            MoveBackItem();

            // The knife's handler is removed while it is carried, so clicking it again does
            // nothing; ItemClicked re-adds it once the knife is back in place.
            knife.GetComponent<MouseEventSystem>().MouseEvent-=KnifeClicked;
            sManager.Play(clickFXClip);
            knifeSelected=true;
            // Layer 2 is Unity's built-in Ignore Raycast layer. Carried objects use it together
            // with Foreground2, and go back to layer 0 and Foreground1 when put back.
            knife.layer=2;
            knife.GetComponent<SpriteRenderer>().sortingLayerName="Foreground2";
            
        }
    }


    /// <summary>
    /// Sends the carried item home over 0.2 s. selectedItem is cleared at once, so Update stops
    /// moving the item. Its click handler and layer are restored only when the tween ends, so it
    /// cannot be picked up mid-flight.
    /// </summary>
    void MoveBackItem()
    {
        if(selectedItem!=null)
        {
            GameObject deselectedItem=selectedItem;
            selectedItem=null;
            int index= Array.IndexOf(items,deselectedItem);
            itemsClickBack[index].SetActive(false);

            deselectedItem.GetComponent<SpriteRenderer>().sortingLayerName="Foreground1";
            deselectedItem.transform.DOMove(itemsInitialPositions[index], .2f, false).SetEase(Ease.Linear).OnComplete(delegate
            {
                deselectedItem.GetComponent<MouseEventSystem>().MouseEvent+=ItemClicked;
                deselectedItem.layer=0;
            });
        }
    }

    void FaceItemClicked(GameObject target, MouseEventType type)
    {
        if(type==MouseEventType.CLICK && canClick==true && alreadyClicked.Contains(target)==false)
        {

            if(selectedItem==null)
            {
                return;
            }
            else
            {
                // A face part matches when its GameObject name equals the carried item's name.
                if(selectedItem.name==target.name)
                {
                    canClick=false;
                    target.GetComponent<MouseEventSystem>().MouseEvent-=FaceItemClicked;
                    alreadyClicked=new List<GameObject>();
					UnityEngine.Debug.Log("GOOD CLICK");
                    sManager.Play(goodFXClip);
                    int index= Array.IndexOf(items,selectedItem);
                    itemsClickBack[index].SetActive(false);
                    // On a match the item snaps home at once instead of tweening.
                    selectedItem.transform.position= itemsInitialPositions[index];
                    selectedItem.GetComponent<MouseEventSystem>().MouseEvent+=ItemClicked;
                    selectedItem.layer=0;
                    selectedItem.GetComponent<SpriteRenderer>().sortingLayerName="Foreground1";
                    selectedItem=null;
                    faceItemsClicked++;

                    // The part fades to full opacity over 0.1 s, and canClick stays false until
                    // the fade finishes. Example: a face with 4 parts ends the game on the fourth
                    // match; any earlier match turns clicks back on.
                    target.GetComponent<SpriteRenderer>().DOFade(1,.1f).SetEase(Ease.Linear).OnComplete(delegate
                    {
                        if(faceItemsClicked>=faces.CurrentChild.transform.childCount)
                        {
                            UnityEngine.Debug.Log("END GAME GOOD");
                            // The effect spawns at the world origin; die(1) runs only when it
                            // reports done, through GoodEffectDone.
                            ParticleSystemCleaner effect= Instantiate(goodEffectPrefab, Vector3.zero, Quaternion.identity);
                            effect.ParticleSystemDone+=GoodEffectDone;

                        }
                        else
                        {
                            alreadyClicked=new List<GameObject>();
                            canClick=true;
                        }
                    });
                }
                else
                {                    
					UnityEngine.Debug.Log("BAD CLICK");
                    sManager.Play(badFXClip);
                    // decreaseLifes returns the lives left; at zero or below the game ends without
                    // sending the item home.
                    if (lifeHud.decreaseLifes() <= 0)
                    {
                        UnityEngine.Debug.Log("END GAME BAD!");
                        die(0);
                        return;
						
                    }
					else {
                        // Otherwise the part is remembered as wrong and the item goes home.
                        alreadyClicked.Add(target);
                        MoveBackItem();
                    }
                }
            }
        }
    }

    void GoodEffectDone (ParticleSystemEvent target)
    {
        die(1);
    }

    void ItemClicked(GameObject target, MouseEventType type)
    {
        if(type==MouseEventType.CLICK && canClick==true)
        {
            // While the knife is carried, the next item click cuts instead of picking up. An item
            // with FruitCanBeSplit is hidden and its two halves are shown, and an item without one
            // is left as is. In both cases the knife flies back over 0.3 s.
            if(knifeSelected==true)
            {
                sManager.Play(clickFXClip);
                FruitCanBeSplit fruitSplit = target.GetComponent<FruitCanBeSplit>();
                if(fruitSplit!=null)
                {
                    fruitSplit.upperHalf.SetActive(true);
                    fruitSplit.bottomHalf.SetActive(true);
                    target.SetActive(false);
                }
                knifeSelected= false;
                knife.GetComponent<SpriteRenderer>().sortingLayerName="Foreground1";
                knife.transform.DOMove(knifeOriginalPosition, .3f, false).SetEase(Ease.Linear).OnComplete(delegate
                {
                    knife.GetComponent<MouseEventSystem>().MouseEvent+=KnifeClicked;
                    knife.layer=0;
                });
                
            }
            else
            {

                // With nothing carried, the item's handler is removed, it moves to the carried
                // layer and its click-back object is shown.
                int index= Array.IndexOf(items,target);
                if(selectedItem==null)
                {
                    alreadyClicked=new List<GameObject>();
                    target.GetComponent<MouseEventSystem>().MouseEvent-=ItemClicked;
                    target.layer=2;
                    target.GetComponent<SpriteRenderer>().sortingLayerName="Foreground2";
                    sManager.Play(clickFXClip);
                    selectedItem= target;
                    itemsClickBack[index].SetActive(true);
                }
                else
                {
                    // Picking a different item while one is carried swaps them. The new item is
                    // taken at once, and the old one tweens home and gets its handler back on
                    // arrival.
                    sManager.Play(clickFXClip);
                    alreadyClicked=new List<GameObject>();
                    GameObject deselectedItem=selectedItem;
                    selectedItem.GetComponent<SpriteRenderer>().sortingLayerName="Foreground1";
                    int deselectedIndex= Array.IndexOf(items,selectedItem);
                    itemsClickBack[deselectedIndex].SetActive(false);

                    target.GetComponent<MouseEventSystem>().MouseEvent-=ItemClicked;
                    selectedItem= target;
                    target.layer=2;
                    target.GetComponent<SpriteRenderer>().sortingLayerName="Foreground2";
                    itemsClickBack[index].SetActive(true);

                        deselectedItem.transform.DOMove(itemsInitialPositions[deselectedIndex], .2f, false).SetEase(Ease.Linear).OnComplete(delegate
                        {
                            deselectedItem.GetComponent<MouseEventSystem>().MouseEvent+=ItemClicked;
                            deselectedItem.layer=0;
                            deselectedItem.GetComponent<SpriteRenderer>().sortingLayerName="Foreground1";
                        });
                }
            }
        }
    }

    void Update () {
        // Carried objects follow the cursor. z is set to 0 so they sit on the z=0 plane instead of
        // at the depth ScreenToWorldPoint returns.
        if(selectedItem!=null)
        {
            mousePos= Camera.main.ScreenToWorldPoint(Input.mousePosition);
            mousePos.z=0f;
            selectedItem.transform.position= mousePos;
        }
        if(knifeSelected==true)
        {
            mousePos= Camera.main.ScreenToWorldPoint(Input.mousePosition);
            mousePos.z=0f;
            knife.transform.position= mousePos;
        }
    }
}
