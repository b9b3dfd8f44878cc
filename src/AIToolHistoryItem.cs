/*
 * Shows one row of the history list: a session label, a delete button that is visible only while
 * the pointer is over the row, and a selection toggle. The list sets ClickEvent and DeleteEvent
 * before calling Init, and the handlers bound in Start invoke them.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using BelraDor;
using Manager;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.UI.Ex;

public class AIToolHistoryItem : MonoBehaviour
{
    [SerializeField]
    TextMeshProUGUI nameTxt;
    [SerializeField]
    Button deleteBtn;
    [SerializeField]
    UnityEngine.UI.Ex.ToggleEx toggle;
    public Action DeleteEvent;
    public Action ClickEvent;

    public List<ResultAIImageResultC> resultAIImageResult;
    private void Start()
    {

        // Hover shows the delete button and leaving hides it; OnEnable and OnDisable also hide it,
        // so a reused row never starts with it showing.
        TExpand.BindMouseEvent(gameObject, EventTriggerType.PointerEnter, (BaseEventData _) =>
         {
             deleteBtn.gameObject.SetActive(true);
         });

        TExpand.BindMouseEvent(gameObject, EventTriggerType.PointerExit, (BaseEventData _) =>
         {
             deleteBtn.gameObject.SetActive(false);
         });

        deleteBtn.onClick.AddListener(() =>
       {
           DeleteEvent?.Invoke();
       });

        // Only switching on raises ClickEvent; disallowing switch-off afterwards means the
        // selection can move to another row but cannot be cleared by clicking the same row.
        this.toggle.onValueChanged.AddListener((arg0) =>
      {
          if (arg0)
          {
              this.toggle.group.allowSwitchOff = false;
              ClickEvent?.Invoke();
          }
      });
    }

    internal void Init(ResultAISessionItem resultAISessionItem)
    {
        // An id made of year, month, day, hour, minute, second and four fractional-second digits
        // is shown as a readable date and time; any other id is shown unchanged.
        if (DateTime.TryParseExact(resultAISessionItem.session_id, "yyyyMMddHHmmssffff", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime parsedDate))
        {
            nameTxt.text = parsedDate.ToString("yyyy-MM-dd HH:mm:ss");
        }
        else
        {
            nameTxt.text = resultAISessionItem.session_id;
        }

        // Activating here is what brings a reused row back after the list hid it.
        this.gameObject.SetActive(true);
    }

    private void OnDisable()
    {
        deleteBtn.gameObject.SetActive(false);
    }

    private void OnEnable()
    {
        deleteBtn.gameObject.SetActive(false);
    }

}
