/*
 * Snaps a horizontal ScrollRect to whole pages, with _currentPage as the shared index into
 * _positions. Drag handlers and buttons both clamp it to 0 through _pages - 1. A drag moves at
 * most one page, decided by how far the content travelled since drag start. The buttons step one
 * page with a tween.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;

[RequireComponent(typeof(ScrollRect))]
[AddComponentMenu("UI/Extensions/Horizontal Scroll Snap")]
public class HorizontalScroll : MonoBehaviour, IBeginDragHandler, IEndDragHandler, IDragHandler
{
    public ScrollRect _scrollRect;

    public RectTransform _containRectTrans;

    public int _pages;

    public int _startPage = 1;

    public int _currentPage;

    public bool _left;
    public float _width;

    /// <summary>
    /// Page i sits at anchoredPosition x = -i * _width, so content 3000 wide with 3 children gives
    /// 0, -1000 and -2000.
    /// </summary>
    public List<Vector2> _positions = new List<Vector2>();

    public float _speed = 20;


    private void Awake()
    {
        _scrollRect = GetComponent<ScrollRect>();
        _containRectTrans = _scrollRect.content;
        _pages = _containRectTrans.childCount;

        // Splitting the content width evenly assumes every child page is equally wide.
        _width = _containRectTrans.rect.width / _pages;


        _left = false;
        _pages = _containRectTrans.childCount;
        if (_pages > 0)
        {
            for (int i = 0; i < _pages; i++)
            {
                _positions.Add(new Vector2(-i * _width, 0));
            }
        }
    }

    private void OnEnable()
    {


    }

    void Start()
    {
    }

    public Vector2 OldPos;
    public void OnBeginDrag(PointerEventData eventData)
    {
        _left = false;
        // OnEndDrag measures this drag's travel from here.
        OldPos = _containRectTrans.anchoredPosition;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        print(Mathf.Abs(_containRectTrans.anchoredPosition.x - OldPos.x));
        // A rise in x means the content was dragged right, toward the previous page. A drag of 200
        // units or less either way returns to the current page.
        if (_containRectTrans.anchoredPosition.x > OldPos.x)
        {
            if (Mathf.Abs(_containRectTrans.anchoredPosition.x - OldPos.x) > 200)
            {
                _currentPage--;
                if (_currentPage < 0)
                {
                    _currentPage = 0;
                }
            }
        }
        else if (_containRectTrans.anchoredPosition.x < OldPos.x)
        {
            if (Mathf.Abs(_containRectTrans.anchoredPosition.x - OldPos.x) > 200)
            {
                _currentPage++;
                if (_currentPage > _pages - 1)
                {
                    _currentPage = _pages - 1;
                }
            }
        }
        _containRectTrans.anchoredPosition = _positions[_currentPage];
        _left = true;
    }

    public void OnDrag(PointerEventData eventData)
    {

    }
    public void BtnNextClick()
    {
        if (_currentPage < _pages - 1)
        {
            _currentPage++;
        }

        if (_currentPage > _pages - 1)
        {
            _currentPage = _pages - 1;
        }
        // Stops any running tween on the content so rapid clicks don't leave two tweens driving
        // the same position.
        _containRectTrans.DOKill();
        _containRectTrans.DOAnchorPos(_positions[_currentPage], .5f);
    }
    public void BtnPreClick()
    {
        if (_currentPage > 0)
        {
            _currentPage--;
        }

        if (_currentPage < 0)
        {
            _currentPage = 0;
        }
        _containRectTrans.DOKill();
        _containRectTrans.DOAnchorPos(_positions[_currentPage], .5f);
    }
}
