/*
 * One tutorial step, a component under TutorialController. When its turn has come the controller
 * asks it to start; it starts when CanStart holds, then points at what it teaches with the pointer
 * and calls Finish when the player has done it.
 */
using System;
using UnityEngine;

public abstract class BaseTutorialScenario : MonoBehaviour, ITutorialScenario
{
    [SerializeField]
    private RectTransform pointer;

    private Transform pointFrom;
    private Transform pointTo;

    private bool isActive;

    public event Action<TypeTutorialScenario> TutorialScenarioStartedEvent;
    public event Action<TypeTutorialScenario> TutorialScenarioFinishedEvent;

    public abstract TypeTutorialScenario GetTypeTutorialScenario { get; }

    public bool TryToActivateTutorialScenario()
    {
        if (!CanStart())
        {
            return false;
        }

        isActive = true;
        StartScenario();

        if (TutorialScenarioStartedEvent != null)
        {
            TutorialScenarioStartedEvent(GetTypeTutorialScenario);
        }

        return true;
    }

    protected abstract bool CanStart();

    protected virtual void StartScenario()
    {
    }

    protected virtual void UpdateScenario()
    {
    }

    protected void Finish()
    {
        isActive = false;
        PointAt(null);
        pointer.gameObject.SetActive(false);

        if (TutorialScenarioFinishedEvent != null)
        {
            TutorialScenarioFinishedEvent(GetTypeTutorialScenario);
        }
    }

    /// <summary>
    /// Points at the target; with dragTo the pointer slides from the target to it, over and over.
    /// Null hides the pointer.
    /// </summary>
    protected void PointAt(Transform target, Transform dragTo = null)
    {
        pointFrom = target;
        pointTo = dragTo;
    }

    protected static bool IsAnyPopupShowing => GuiController.Instance.AnyPopupShowing();

    protected static Capsule FindLandedCapsule(Transform capsulesParent)
    {
        foreach (Transform child in capsulesParent)
        {
            if (child.gameObject.activeSelf && child.GetComponent<Collider2D>().enabled)
            {
                return child.GetComponent<Capsule>();
            }
        }

        return null;
    }

    private void Update()
    {
        if (!isActive)
        {
            return;
        }

        UpdateScenario();

        bool isVisible = pointFrom != null && pointFrom.gameObject.activeInHierarchy;
        pointer.gameObject.SetActive(isVisible);

        if (isVisible)
        {
            Vector3 position = GetScreenPosition(pointFrom);
            if (pointTo != null)
            {
                position += (GetScreenPosition(pointTo) - position) * (Time.time % 1f);
            }
            pointer.position = position.SetZ(0f);
        }
    }

    private static Vector3 GetScreenPosition(Transform target)
    {
        return target.GetComponentInParent<Canvas>() != null ? target.position : Camera.main.WorldToScreenPoint(target.position);
    }
}
