/*
 * Lets the user pick a date on scrolling wheels for year, month, day and, when present, hour, then
 * returns it as a year-month-day string through CallTime. OnOpen seeds the selection from the
 * current clock, hooks item builders and snap handlers to each LoopListView2, and scrolls each
 * wheel so today sits in the second shown slot. Snap-nearest handlers copy the centred item's
 * value into the selection fields and recolour the shown items; snap-finished handlers on year and
 * month rebuild the day wheel, whose length depends on both. Init must supply the callback for
 * Affirm to report anything.
 */
using System;
using SuperScrollView;
using UnityEngine;
using UnityEngine.UI;

public class DateSelectView : UIBase {

    public LoopListView2 mLoopListViewYear;

    public LoopListView2 mLoopListViewMonth;

    public LoopListView2 mLoopListViewDay;

    public LoopListView2 mLoopListViewHour;

    public Action<string> CallTime;

    public Button btnAffirm;

    public Button btnCancel;

    /// <summary>
    /// Years on the wheel run from startYear over yearNumber entries, so 2019 to 2118 before
    /// wrapping.
    /// </summary>
    int startYear = 2019;
    int yearNumber = 100;



    /// <summary>
    /// These defaults are replaced in OnOpen by the current date, except the hour, which keeps its
    /// initial value until its wheel snaps.
    /// </summary>
    private int mCurSelectedYear = 2020;

    private int mCurSelectedMonth = 8;

    private int mCurSelectedDay = 13;

    private int mCurSelectedHour = 2;

    /// <summary>
    /// Days per month for a common year, indexed by month minus one; February is raised to 29 for
    /// leap years when day items are built.
    /// </summary>
    static int[] mMonthDayCountArray = new int[] { 31, 28, 31, 30, 31, 30, 31, 31, 30, 31, 30, 31 };

    static string[] mMonthNameArray = new string[] { "1", "2", "3", "4", "5", "6", "7", "8", "9", "10", "11", "12" };

    public int CurSelectedYear
    {
        get
        {
            return mCurSelectedYear;
        }
    }

    public int CurSelectedMonth
    {
        get
        {
            return mCurSelectedMonth;
        }
    }

    public int CurSelectedDay
    {
        get
        {
            return mCurSelectedDay;
        }
    }

    public int CurSelectedHour
    {
        get
        {
            return mCurSelectedHour;
        }
    }

    DateTime newTime;

    public override void OnOpen()
    {
        newTime = System.DateTime.Now;
        mCurSelectedYear = newTime.Year;
        mCurSelectedMonth = newTime.Month;
        mCurSelectedDay = newTime.Day;

        // A count of -1 is passed, and each builder below folds any index, negatives included,
        // into its own range, so the wheels repeat in both directions.
        mLoopListViewYear.InitListView(-1, OnGetItemByIndexForYear);
        mLoopListViewMonth.InitListView(-1, OnGetItemByIndexForMonth);
        mLoopListViewDay.InitListView(-1, OnGetItemByIndexForDay);
        // The hour wheel is optional and is skipped entirely when not assigned.
        if(mLoopListViewHour != null)
            mLoopListViewHour.InitListView(-1, OnGetItemByIndexForHour);

        mLoopListViewYear.mOnSnapItemFinished = OnYearSnapTargetFinished;
        mLoopListViewYear.mOnSnapNearestChanged = OnYearSnapTargetChanged;
        mLoopListViewMonth.mOnSnapItemFinished = OnMonthSnapTargetFinished;
        mLoopListViewMonth.mOnSnapNearestChanged = OnMonthSnapTargetChanged;
        mLoopListViewDay.mOnSnapNearestChanged = OnDaySnapTargetChanged;
        if (mLoopListViewHour != null)
            mLoopListViewHour.mOnSnapNearestChanged = OnHourSnapTargetChanged;


        btnAffirm.onClick.AddListener(Affirm);
        btnCancel.onClick.AddListener(Cancel);


        // Each wheel is scrolled so the value one before the current one is first, leaving the
        // current value in shown slot 1, which the finish handlers read back. For 2024, index 4
        // holds 2023 at the top.
        mLoopListViewYear.MovePanelToItemIndex((mCurSelectedYear - startYear ) - 1, 0); ;
        mLoopListViewMonth.MovePanelToItemIndex(mCurSelectedMonth-2, 0);
        mLoopListViewDay.MovePanelToItemIndex(mCurSelectedDay-2, 0);
    }

    public void Init(Action<string> Call) {
        CallTime = Call;
    }

    void Cancel() {
        UIMgr.Instance.Close("DateSelectView");
    }

    public override void OnClose()
    {

    }

    private void Affirm() {
        // Numbers are joined without padding, so 5 March 2024 gives "2024-3-5"; the hour is not
        // included.
        string currTimer = CurSelectedYear + "-" + CurSelectedMonth + "-" + CurSelectedDay;
        Debug.Log("time:" + currTimer);
        CallTime?.Invoke(currTimer );
        UIMgr.Instance.Close("DateSelectView");
    }

    LoopListViewItem2 OnGetItemByIndexForHour(LoopListView2 listView, int index)
    {

        LoopListViewItem2 item = listView.NewListViewItem("ItemPrefab1");
        ListItem7 itemScript = item.GetComponent<ListItem7>();
        if (item.IsInitHandlerCalled == false)
        {
            item.IsInitHandlerCalled = true;
            itemScript.Init();
        }

        int startNum = 1;
        int itemCount = 24;
        int actualNum = 0;
        if (index >= 0)
        {
            actualNum = index % itemCount;
        }
        else
            actualNum = itemCount + ((index + 1) % itemCount) - 1;

        actualNum += startNum;
        itemScript.Value = actualNum;
        itemScript.mText.text = actualNum.ToString();
        return item;
    }

    LoopListViewItem2 OnGetItemByIndexForMonth(LoopListView2 listView, int index)
    {

        LoopListViewItem2 item = listView.NewListViewItem("ItemPrefab1");
        ListItem7 itemScript = item.GetComponent<ListItem7>();
        if (item.IsInitHandlerCalled == false)
        {
            item.IsInitHandlerCalled = true;
            itemScript.Init();
        }
        int startNum = 1;
        int itemCount = 12;
        int actualNum = 0;
        // Negative indices wrap backwards: with 12 items, -1 gives 11 and shows 12, -12 gives 0
        // and shows 1, and -13 shows 12 again.
        if (index >= 0)
        {
            actualNum = index % itemCount;
        }
        else
            actualNum = itemCount + ((index + 1) % itemCount) - 1;

        actualNum += startNum;
        itemScript.Value = actualNum;
        // The label comes from mMonthNameArray while Value stays numeric, and Value is what the
        // snap handler stores.
        itemScript.mText.text = mMonthNameArray[actualNum - 1];
        return item;
    }

    /// <summary>
    /// 判断闰年／判断是不是闰年
    /// </summary>
    /// <param name="yN">年份</param>
    public bool IsLeap(int yN)
    {

        // Gregorian rule: 2000 and 2024 are leap years, 1900 is not.
        if (yN % 400 == 0 || (yN % 4 == 0 && yN % 100 != 0))
        {

            return true;

        }
        else
        {

            return false;

        }

    }

    LoopListViewItem2 OnGetItemByIndexForDay(LoopListView2 listView, int index)
    {

        LoopListViewItem2 item = listView.NewListViewItem("ItemPrefab1");
        ListItem7 itemScript = item.GetComponent<ListItem7>();
        if (item.IsInitHandlerCalled == false)
        {
            item.IsInitHandlerCalled = true;
            itemScript.Init();
        }
        int startNum = 1;
        // The day count is read from the current selection each time an item is built, so the
        // wheel only takes a new month length when its items are rebuilt, as the finish handlers
        // do.
        int itemCount = mMonthDayCountArray[mCurSelectedMonth - 1];
        if (IsLeap(mCurSelectedYear) && mCurSelectedMonth == 2)
        {
            itemCount = 29;
        }
        int actualNum = 0;
        if (index >= 0)
        {
            actualNum = index % itemCount;
        }
        else
            actualNum = itemCount + ((index + 1) % itemCount) - 1;

        actualNum += startNum;
        itemScript.Value = actualNum;
        itemScript.mText.text = actualNum.ToString();
        return item;

    }
    LoopListViewItem2 OnGetItemByIndexForYear(LoopListView2 listView, int index)
    {
        LoopListViewItem2 item = listView.NewListViewItem("ItemPrefab1");
        ListItem7 itemScript = item.GetComponent<ListItem7>();
        if (item.IsInitHandlerCalled == false)
        {
            item.IsInitHandlerCalled = true;
            itemScript.Init();
        }
        // Values start at startYear, so index 0 is 2019 and index 100 wraps back to 2019.
        int startNum = startYear;
        int itemCount = yearNumber;
        int actualNum = 0;
        if (index >= 0)
        {
            actualNum = index % itemCount;
        }
        else
            actualNum = itemCount + ((index + 1) % itemCount) - 1;

        actualNum += startNum;
        itemScript.Value = actualNum;
        itemScript.mText.text = actualNum.ToString();
        return item;

    }

    void OnYearSnapTargetChanged(LoopListView2 listView, LoopListViewItem2 item)
    {

        int index = listView.GetIndexInShownItemList(item);
        // A negative index means the item is not among the shown items, and the selection is left
        // unchanged.
        if (index < 0) return;
        ListItem7 nameText = (item.GetComponent<ListItem7>());
        mCurSelectedYear = nameText.Value;

        OnListViewSnapTargetChanged(listView, index);

    }

    void OnMonthSnapTargetChanged(LoopListView2 listView, LoopListViewItem2 item)
    {
        int index = listView.GetIndexInShownItemList(item);
        if (index < 0) return;
        ListItem7 nameText = (item.GetComponent<ListItem7>());
        mCurSelectedMonth = nameText.Value;
        OnListViewSnapTargetChanged(listView, index);

    }

    void OnDaySnapTargetChanged(LoopListView2 listView, LoopListViewItem2 item)
    {
        int index = listView.GetIndexInShownItemList(item);
        if (index < 0) return;
        ListItem7 nameText = (item.GetComponent<ListItem7>());
        mCurSelectedDay = nameText.Value;
        OnListViewSnapTargetChanged(listView, index);

    }

    void OnHourSnapTargetChanged(LoopListView2 listView, LoopListViewItem2 item)
    {
        int index = listView.GetIndexInShownItemList(item);
        if (index < 0) return;
        ListItem7 nameText = (item.GetComponent<ListItem7>());
        mCurSelectedHour = nameText.Value;
        OnListViewSnapTargetChanged(listView, index);

    }


    void OnYearSnapTargetFinished(LoopListView2 listView, LoopListViewItem2 item)
    {


        ListItem7 nameText = (mLoopListViewYear.GetShownItemByIndex(0).GetComponent<ListItem7>());
        // Only February's length depends on the year, so the day wheel is rebuilt only while
        // February is selected. The selected day is then read again from slot 1, because the
        // changed length can change which value sits there.
        if (mCurSelectedMonth == 2)
        {
            int itemIndex = mLoopListViewDay.GetShownItemByIndex(1).GetComponent<ListItem7>().Value - 2;
            mLoopListViewDay.RefreshAllShownItemWithFirstIndex(itemIndex);
            mCurSelectedDay = mLoopListViewDay.GetShownItemByIndex(1).GetComponent<ListItem7>().Value;

        }
    }

    void OnMonthSnapTargetFinished(LoopListView2 listView, LoopListViewItem2 item)
    {
        // The refresh starts one before the selected day's value, so the visible days rebuild with
        // the new month's length without jumping.
        LoopListViewItem2 shownItem = mLoopListViewDay.GetShownItemByIndex(1);
        // If the day wheel has no second shown item, nothing is rebuilt and the selected day stays
        // as it was.
        if (shownItem == null) return;
        // For a selected day of 15, the first index becomes 13, so slot 0 shows 14 and slot 1
        // shows 15 again.
        int itemIndex = shownItem.GetComponent<ListItem7>().Value - 2;
        mLoopListViewDay.RefreshAllShownItemWithFirstIndex(itemIndex);
        mCurSelectedDay = mLoopListViewDay.GetShownItemByIndex(1).GetComponent<ListItem7>().Value;

    }

    void OnListViewSnapTargetChanged(LoopListView2 listView, int targetIndex)
    {
        // Every shown item is recoloured: the one at targetIndex gets skin colour 5, every other
        // one skin colour 3, so only the snapped item stands apart.
        int count = listView.ShownItemCount;

        for (int i = 0; i < count; ++i)
        {
             
            ListItem7 item = listView.GetShownItemByIndex(i).GetComponent<ListItem7>();
            if (i == targetIndex)
            {
                item.mText.color = SkinManage.Instance.GetSkinColor(5).Value;
            }
            else
            {
                item.mText.color = SkinManage.Instance.GetSkinColor(3).Value;
            }

        }

    }
}
