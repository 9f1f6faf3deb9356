/*
 * Drives one cat from spawn to removal. BecomeNewCat loads the cat's database info and visuals and
 * can fly it in first. AfterLandingInit then starts coin generation and opens new-cat popups for
 * ids beyond the opened count. ContinueInit either sends away a cat that belongs to another region
 * or starts its AI and input wiring. A drag or click asks FindPairFunc for a partner; both cats
 * then slide to their midpoint, leave the saved data and are released through KillMeAction, with
 * MergeStartEvent and MergeEndEvent around the merge. A static counter shared by every cat keeps
 * region buttons disabled while any landing, teleport or merge is running.
 */
using UnityEngine;
using DG.Tweening;
using System;
using Random = UnityEngine.Random;

public class Cat : MonoBehaviour
{
    /// <summary>
    /// Shared by all Cat instances. Each Block call must be matched by one Unblock, and the buttons
    /// come back only when the count returns to zero.
    /// </summary>
    private static int activeMergeProcess = 0;
    
    public event Action<Cat, Vector3> MergeStartEvent;
    public event Action MergeEndEvent;
    public event Action CatHidEvent;
    
    public Action<Cat> KillMeAction;
    public Func<Cat, Cat> FindPairFunc;
    
    private CatItem savesCatItem          = null;
    
    private CatDBItem actualCatInfo;
    
    //Movements
    [SerializeField] private CatsRenderingLogic catsRenderingLogic;
    [SerializeField] private CatTapDragLogic    catTapDragLogic;
    
    //Dynamic logics
    [SerializeField] private CircleCollider2D   collider;

    private CatMoneyGeneratorLogic catMoneyGeneratorLogic;

    private CatAI               catAI;
    
    [Header("Sounds")]
    [SerializeField] private SoundName catClickSound;
    [SerializeField] private SoundName catAfterMergeSound;

    // base
    private Transform myTransform;
    private bool isLastCatInUniverse;
    private bool isMergingCat = false;
    
    public void Init()
    {
        myTransform = transform;
        
        catsRenderingLogic.Init();
        // Keeps the saved position in step with the rendered one. It is skipped once HideCat or
        // the teleport has cleared savesCatItem.
        catsRenderingLogic.ChangedPositionEvent += () =>
        {
            if (savesCatItem == null) return;
            savesCatItem.Position = myTransform.localPosition;
        };
        
        catTapDragLogic.Init();
        // The end of a drag always tries to merge, even before ContinueInit, while clicks do so
        // only for draggable cats wired in ContinueInit.
        catTapDragLogic.EndDragEvent += CatWantToFindPair;
        catTapDragLogic.ClickEvent += () =>
        {
            SoundController.Play2D(catClickSound);
        };
    }

    /// <summary>
    /// Valid only while an item is held; savesCatItem is null after HideCat or a finished teleport.
    /// </summary>
    public int GetId => savesCatItem.Id;

    public Vector2 GetPosition => myTransform.localPosition;

    public bool IsMergingCat => isMergingCat;

    public void BecomeNewCat(CatItem catItem, bool withPlaySound, bool spawnDiamond = false, bool withLanding = false)
    {
        // Paired with the Unblock in AfterLandingInit, so region buttons stay off through the
        // landing flight.
        BlockPossibleToChangeRegion();
        
        isMergingCat = false;
        savesCatItem = catItem;
        
        actualCatInfo = CatsAndUniversesDB.GetCatInfo(PlayerData.PlayerProgressData.GetActualUniverse, savesCatItem.Id);
        isLastCatInUniverse = CatsAndUniversesDB.IsLastCatInUniverse(PlayerData.PlayerProgressData.GetActualUniverse, actualCatInfo);
        
        collider.enabled = true;
        
        myTransform.localScale = Vector3.one * actualCatInfo.ScaleFactor;
        myTransform.localPosition = savesCatItem.Position;

        catsRenderingLogic.enabled = true;
        catsRenderingLogic.ShowCat();
        catsRenderingLogic.CatSprite = actualCatInfo.CatSprite;
        catsRenderingLogic.VisibleLight = false;
        // The final cat of a universe gets no hat and no shadow, and robotic cats get no hat.
        catsRenderingLogic.VisibleHat = !actualCatInfo.IsRobotic && !isLastCatInUniverse;

        RefreshHat();
        catsRenderingLogic.VisibleShadow = !isLastCatInUniverse;

        if (withLanding)
        {
            LandingOperation(withPlaySound, spawnDiamond);
        }
        else
        {
            AfterLandingInit(withPlaySound, spawnDiamond);
        }
    }

    private void LandingOperation(bool withPlaySound, bool spawnDiamond)
    {
        var seq = DOTween.Sequence();

        Vector3 startScale = myTransform.localScale;
        myTransform.localScale = startScale * 2f;
        // The stored position is overridden, so the flight starts at (-4.5, 6) at double scale.
        myTransform.localPosition = new Vector2(-4.5f, 6f);

        Vector3[] path = GeneratePath(myTransform.localPosition);
        seq.Append(myTransform.DOPath(path, 1.5f, PathType.CatmullRom, PathMode.TopDown2D, 5));
        seq.Join(myTransform.DOScale(startScale, 1f));
        seq.OnComplete(() => { AfterLandingInit(withPlaySound, spawnDiamond); });
    }

    private Vector3[] GeneratePath(Vector3 startPosition)
    {
        Vector3[] path = new Vector3[3];
        path[0] = startPosition;
        // Example: from (-4.5, 6) the path runs through (-2.25, 6) to (0, -1) over 1.5 s, while
        // the scale shrinks back during the first second.
        path[1] = new Vector2(startPosition.x/2, startPosition.y);
        path[2] = new Vector2(0, -1);

        return path;
    }

    private void AfterLandingInit(bool withPlaySound, bool spawnDiamond)
    {
        //construct coin generation
        catMoneyGeneratorLogic = new CatMoneyGeneratorLogic(actualCatInfo);
        if (spawnDiamond)
            catMoneyGeneratorLogic.GenerateDiamond(collider.bounds.min, collider.bounds.max, true);

        if (withPlaySound)
            SoundController.Play2D(catAfterMergeSound);

        int countOpenedCats = PlayerData.PlayerProgressData.GetCountOpenedCats();
        // Ids are treated as counts: with Id 5 and 4 cats opened, countNewCats is 2 and the loop
        // shows popups for ids 4 and then 5.
        int countNewCats = savesCatItem.Id + 1 - countOpenedCats;

        UnblockPossibleToChangeRegion();

        if (countNewCats > 0)
        {
            //берем котов котоырх нет в сохранениях и показываем попапиком с них
            for (int i = countNewCats - 1; i >= 0; i--)
            {
                int indexCat = savesCatItem.Id - i;
                CatDBItem newCat = CatsAndUniversesDB.GetCatInfo(PlayerData.PlayerProgressData.GetActualUniverse, indexCat);
                PlayerData.PlayerProgressData.AddNewCatInRegion(newCat.IdRegion);

                var newCatWindow = GuiController.Instance.OpenNewCatPopup();
                newCatWindow.SetCatInfo(indexCat);
                // Only the popup for this cat's own id continues initialisation, and only once the
                // player confirms it. Until then the cat has no AI or click handling.
                if (indexCat == savesCatItem.Id) newCatWindow.YesEvent += () =>
                {
                    ContinueInit(true);
                };
            }
        }
        else
        {
            ContinueInit(false);
        }
    }

    private void ContinueInit(bool needWindow)
    {
        catsRenderingLogic.VisibleText = isLastCatInUniverse;
        
        // A cat from another region does not stay: its coin generator is disposed and it flies
        // off. A final cat is first halved in scale and its text hidden.
        if (!IsCatOnItsRegion)
        {
            if (isLastCatInUniverse)
            {
                myTransform.localScale = Vector3.one * actualCatInfo.ScaleFactor / 2f;
                catsRenderingLogic.VisibleText = false;
            }
            
            catMoneyGeneratorLogic.Dispose();
            catMoneyGeneratorLogic = null;

            StartTeleportingCat(needWindow);
        }
        else
        {
            if (isLastCatInUniverse)
            {
                // The final cat's label shows how many cats are opened in its region.
                catsRenderingLogic.LevelText = PlayerData.PlayerProgressData.GetCountOpenedCatsInRegion(actualCatInfo.IdRegion).ToString();
            }

            var typeAi = isLastCatInUniverse ? TypeAI.MegaCat : TypeAI.Normal;
            catAI = new CatAI(myTransform, typeAi);
            // Because of the subscription order, a coin is generated before the AI resumes.
            catAI.CatGivesCoinEvent += GenerateCoin;
            catAI.CatGivesCoinEvent += catAI.Resume;
            catAI.StartAI();

            catTapDragLogic.ClickEvent += OnCatClickHandler;

            if (isLastCatInUniverse)
            {
                // The final cat cannot be dragged and never merges by click; clicks only make it
                // give coins.
                catTapDragLogic.SetDraggable(false);
            }
            else
            {
                catTapDragLogic.SetDraggable(true);
                catTapDragLogic.ClickEvent += CatWantToFindPair;
                // Dragging pauses the AI, and releasing resumes it.
                catTapDragLogic.StartDragEvent += catAI.Pause;
                catTapDragLogic.DragEvent += catAI.Pause;
                catTapDragLogic.EndDragEvent += catAI.Resume;
            }
        }
    }

    public void HideCat(float timeHidding = 0.5f, bool withAnim = false)
    {
        // Cats outside the current region are left untouched, including their AI and event wiring.
        if (savesCatItem.IdRegion != PlayerData.ActualRegion)
        {
            return;
        }

        savesCatItem = null;
        collider.enabled = false;
        
        // Expects catAI and catMoneyGeneratorLogic to have been created by ContinueInit and
        // AfterLandingInit.
        catTapDragLogic.ClickEvent -= CatWantToFindPair;
        catTapDragLogic.ClickEvent -= OnCatClickHandler;

        catTapDragLogic.StartDragEvent -= catAI.Pause;
        catTapDragLogic.DragEvent -= catAI.Pause;
        catTapDragLogic.EndDragEvent -= catAI.Resume;

        catAI.CatGivesCoinEvent -= GenerateCoin;
        catAI.CatGivesCoinEvent -= catAI.Resume;

        catMoneyGeneratorLogic.Dispose();
        catMoneyGeneratorLogic = null;
        catAI.Dispose();
        catAI = null;

        // CatHidEvent is raised only on the animated path, after the fade. Without animation the
        // cat is released at once.
        if (withAnim)
        {
            catsRenderingLogic.HideCat(timeHidding, () =>
            {
                if (KillMeAction != null)
                {
                    KillMeAction(this);
                }

                if (CatHidEvent != null)
                {
                    CatHidEvent();
                }
            });
        }
        else
        {
            if (KillMeAction != null)
            {
                KillMeAction(this);
            }
        }
    }

    public SpriteRenderer GetRenderingLogicObject()
    {
        return catsRenderingLogic.CatRenderingSpriteRenderer;
    }
    
    public void StartLighting()
    {
        // The light shows once per saved cat, because the flag is stored on the CatItem.
        if (savesCatItem.IsShowedLight) return;
        
        catsRenderingLogic.VisibleLight = true;
        savesCatItem.IsShowedLight = true;        
    }

    public void RefreshHat()
    {
        var hatId = PlayerData.PlayerResourcesData.GetActualHatOfCat(PlayerData.PlayerProgressData.GetActualUniverse, savesCatItem.Id);
        catsRenderingLogic.HatSprite = HatsDB.GetOrganicHatInfo(hatId).HatSprite;
    }
    
    private void GenerateCoin()
    {
        catMoneyGeneratorLogic.GenerateCoin(collider.bounds.min, collider.bounds.max);
    }

    private void StartTeleportingCat(bool needWindow)
    {
        BlockPossibleToChangeRegion();
        
        catsRenderingLogic.enabled = false;
        
        collider.enabled = false;

        float time = 1f;
        catsRenderingLogic.HideCat(time / 2);
        
        var seq = DOTween.Sequence();
        // The cat rises to 1.5 times the orthographic size and triples in scale over one second,
        // having faded during the first half.
        seq.Append(myTransform.DOLocalMoveY(Camera.main.orthographicSize * 1.5f, time).SetEase(Ease.Linear));
        seq.Join(myTransform.DOScale(3f, time).SetEase(Ease.Linear));
        seq.OnComplete(() =>
        {
                savesCatItem = null;
                if (KillMeAction != null)
                {
                    KillMeAction(this);                    
                }

                if (needWindow)
                {
                    // needWindow is true only after the new-cat popup was confirmed, so the planet
                    // popup follows that popup.
                    GameController.Instance.SetCatLandingOperation();
                    GuiController.Instance.OpenNewPlanetPopup();
                }

                UnblockPossibleToChangeRegion();
        });
    }

    private void OnCatClickHandler()
    {
        // The final cat's AI is not paused before the coin animation; the coin event resumes the
        // AI afterwards in both cases.
        if (!isLastCatInUniverse)
        {
            catAI.Pause();
        }
        
        catAI.StartGiveCoinAnimate();
    }

    private bool IsCatOnItsRegion => PlayerData.ActualRegion == actualCatInfo.IdRegion;

    private void CatWantToFindPair()
    {
        if (isMergingCat) return;
        
        if (FindPairFunc == null) return;

        var founded = FindPairFunc(this); // snap
        
        if (founded == null) return;

        // Both colliders go off and both cats are flagged, so neither can start another merge
        // while moving.
        founded.collider.enabled = false;
        collider.enabled = false;

        founded.isMergingCat = true;
        isMergingCat = true;
        
        Vector2 targetPos = (GetPosition + founded.GetPosition) / 2;
        // Travel time grows with squared distance: cats 3 units apart at scale 1 take 9 /
        // 14.492754 * 0.5, about 0.31 s.
        float timeMagnet = (GetPosition - founded.GetPosition).sqrMagnitude / (14.492754f * actualCatInfo.ScaleFactor) * 0.5f;
        // Paired with the Unblock in MergeComplite; the partner's movement does not add a block.
        BlockPossibleToChangeRegion();
        
        if (MergeStartEvent != null)
        {
            MergeStartEvent(this, targetPos);
        }
        
        founded.GoToPositionAndDie(targetPos, timeMagnet);
        // Only the initiating cat gets MergeComplite, so MergeEndEvent fires once per merge.
        GoToPositionAndDie(targetPos, timeMagnet, MergeComplite);
    }

    public void KillMagnetedCat()
    {
        PlayerData.PlayerResourcesData.RemoveCat(savesCatItem);
        HideCat(0, false);
    }
    
    public void KillCat()
    {
        PlayerData.PlayerResourcesData.RemoveCat(savesCatItem);
        // withAnim stays false, so the 0.5 s is unused and KillMeAction runs immediately.
        HideCat(0.5f);
    }

    private void GoToPositionAndDie(Vector2 position, float time, Action callback = null)
    {
        // The saved entry is removed before the move starts, so both cats leave saved data while
        // still animating; KillCat then releases the cat on arrival.
        PlayerData.PlayerResourcesData.RemoveCat(savesCatItem);
        var seq = DOTween.Sequence();
        seq.Append(myTransform.DOLocalMoveX(position.x, time));
        seq.Join(myTransform.DOLocalMoveY(position.y, time));
        seq.OnComplete(() =>
        {
            if (callback != null)
            {
                callback();
            }

            KillCat();
        });
    }

    private void MergeComplite()
    {
        SoundController.Play2D(catAfterMergeSound);
        
        if (MergeEndEvent != null)
        {
            MergeEndEvent();
        }
        // Listeners are cleared after firing, so each subscription sees one merge end.
        MergeEndEvent = null;
        UnblockPossibleToChangeRegion();
    }

    private void BlockPossibleToChangeRegion()
    {
        activeMergeProcess++;
        GuiController.Instance.MainGameWindow.CanClickOnRegionButtons = false;
    }

    private void UnblockPossibleToChangeRegion()
    {
        activeMergeProcess--;
        if (activeMergeProcess == 0)
        {
            GuiController.Instance.MainGameWindow.CanClickOnRegionButtons = true;
        }
    }

    public void PauseAI()
    {
        catAI.Pause();
    }
}
