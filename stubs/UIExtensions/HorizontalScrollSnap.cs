// Stand-in for UI Extensions' HorizontalScrollSnap (UnityEngine.UI.Extensions): a small working replacement
// of the members this game calls. The pages are ChildObjects; left empty, they are the children of this
// object's first child (the content, as under a scroll view). On Start the pages are laid side by side one
// page width apart (this object's width, else the screen's) and the first page is shown. GoToScreen(page)
// raises OnSelectionPageChangedEvent with the page and slides the content there over TransitionTime seconds
// with _moveStarted true (still true in the frame it arrives). A drag moves the content; on release a swipe
// of more than a fifth of a page goes to the next or previous page, a shorter one back.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI.Extensions
{
    public class HorizontalScrollSnap : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        [Serializable]
        public class SelectionPageChangedEvent : UnityEvent<int> { }

        private const float TransitionTime = 0.25f;

        public GameObject[] ChildObjects;
        public bool _moveStarted;
        public SelectionPageChangedEvent OnSelectionPageChangedEvent = new SelectionPageChangedEvent();

        private bool ready;
        private Transform content;
        private float pageWidth;
        private int currentPage;
        private bool lerp;
        private bool arrived;
        private float moveTime;
        private float moveFromX;
        private float dragStartX;
        private float dragContentStartX;

        private void Start()
        {
            Setup();
        }

        private void Setup()
        {
            if (ready)
            {
                return;
            }
            ready = true;
            if (ChildObjects != null && ChildObjects.Length > 0)
            {
                content = ChildObjects[0].transform.parent;
            }
            else
            {
                content = transform.childCount > 0 ? transform.GetChild(0) : null;
                ChildObjects = new GameObject[content != null ? content.childCount : 0];
                for (int i = 0; i < ChildObjects.Length; i++)
                {
                    ChildObjects[i] = content.GetChild(i).gameObject;
                }
            }
            pageWidth = GetComponent<RectTransform>().rect.width;
            if (pageWidth <= 0f)
            {
                pageWidth = Screen.width;
            }
            for (int i = 0; i < ChildObjects.Length; i++)
            {
                Vector3 position = ChildObjects[i].transform.localPosition;
                position.x = i * pageWidth;
                ChildObjects[i].transform.localPosition = position;
            }
            SetContentX(-currentPage * pageWidth);
        }

        public void GoToScreen(int screenIndex)
        {
            Setup();
            currentPage = ClampPage(screenIndex);
            _moveStarted = true;
            OnSelectionPageChangedEvent.Invoke(currentPage);
            StartScreenChange();
        }

        public void StartScreenChange()
        {
            Setup();
            _moveStarted = true;
            lerp = true;
            arrived = false;
            moveTime = 0f;
            moveFromX = GetContentX();
        }

        private void Update()
        {
            if (arrived)
            {
                arrived = false;
                _moveStarted = false;
            }
            if (!lerp)
            {
                return;
            }
            moveTime += Time.unscaledDeltaTime;
            float t = Mathf.Clamp01(moveTime / TransitionTime);
            SetContentX(Mathf.Lerp(moveFromX, -currentPage * pageWidth, t));
            if (t < 1f)
            {
                return;
            }
            lerp = false;
            arrived = true;
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            Setup();
            lerp = false;
            arrived = false;
            _moveStarted = true;
            dragStartX = eventData.position.x;
            dragContentStartX = GetContentX();
        }

        public void OnDrag(PointerEventData eventData)
        {
            SetContentX(dragContentStartX + eventData.position.x - dragStartX);
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            float swipe = eventData.position.x - dragStartX;
            int page = currentPage;
            if (swipe < -pageWidth / 5f)
            {
                page++;
            }
            else if (swipe > pageWidth / 5f)
            {
                page--;
            }
            GoToScreen(page);
        }

        private int ClampPage(int page)
        {
            return ChildObjects.Length > 0 ? Mathf.Clamp(page, 0, ChildObjects.Length - 1) : page;
        }

        private float GetContentX()
        {
            return content != null ? content.localPosition.x : 0f;
        }

        private void SetContentX(float x)
        {
            if (content == null)
            {
                return;
            }
            Vector3 position = content.localPosition;
            position.x = x;
            content.localPosition = position;
        }
    }
}
