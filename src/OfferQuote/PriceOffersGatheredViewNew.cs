/*
 * Runs the screen that lists saved offer files of one of two kinds, customized or systematic,
 * chosen by isCustomized, which every row also reads. Init sets the static Instance before any
 * row's Init runs, then loads the current kind's JSON files and creates one FileTemplateCtrlNew
 * row per file under the scroll view's content. Switching kind, sorting, searching and clearing
 * all rebuild the list by destroying the content object and copying a fresh one from
 * connectTemplate. Manage mode shows a toggle on each row so that the selected rows can be
 * gathered into one export or deleted with their files, and Cancel then returns to the normal
 * view.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace OfferQuote
{
    public class PriceOffersGatheredViewNew : UIBase
    {
        public static PriceOffersGatheredViewNew Instance;
        public Button goBack;
        public Toggle customizedToggle;
        public Toggle systematicToggle;
        public InputField searchFiled;
        public Button clearSearchFiled;
        public Button search;
        public Button openManagePanel;
        public Toggle selectAll;
        public Button gatherShare;
        public Button delectSelected;
        public Button cancel;
        public Toggle sortByDate;
        public ScrollRect scrollRect;
        public RectTransform connectTemplate;
        public FileTemplateCtrlNew itemTemplate;

        /// <summary>
        /// Kept out of Unity serialization; Init resets it to true, and the two kind toggles change
        /// it.
        /// </summary>
        [System.NonSerialized]
        public bool isCustomized = true;

        private void Start()
        {
            goBack.onClick.AddListener(GoBack);
            openManagePanel.onClick.AddListener(OpenManagePanel);
            selectAll.onValueChanged.AddListener(SelectAllToggles);
            gatherShare.onClick.AddListener(GatherShare);
            delectSelected.onClick.AddListener(DelectSelected);
            cancel.onClick.AddListener(Cancel);
            // onEndEdit passes the typed text straight in, while the button uses the parameterless
            // overload that reads the field.
            searchFiled.onEndEdit.AddListener(Search);
            search.onClick.AddListener(Search);
            // The clear button is visible only while the field holds text.
            searchFiled.onValueChanged.AddListener((ws) => { clearSearchFiled.gameObject.SetActive(!string.IsNullOrEmpty(ws)); });
            sortByDate.onValueChanged.AddListener(SortByDate);
            clearSearchFiled.onClick.AddListener(ClearFiled);
            systematicToggle.onValueChanged.AddListener(Switch2Systematic);
            customizedToggle.onValueChanged.AddListener(Switch2Customized);
        }

        /// <summary>
        /// Each toggle reports both turning on and turning off; only the one turning on acts, so a
        /// switch reloads the list once.
        /// </summary>
        private void Switch2Systematic(bool isOn)
        {
            if (isOn)
            {
                isCustomized = false;
                ClearChildren();
                CreateItems(LoadJsonFiles());
            }
        }

        private void Switch2Customized(bool isOn)
        {
            if (isOn)
            {
                isCustomized = true;
                ClearChildren();
                CreateItems(LoadJsonFiles());
            }
        }

        /// <summary>
        /// Instance must be assigned before CreateItems, because each new row's Init reads
        /// Instance.isCustomized.
        /// </summary>
        public void Init()
        {
            Instance = this;
            isCustomized = true;
            ClearChildren();
            CreateItems(LoadJsonFiles());
        }

        private void SortByDate(bool isOn)
        {
            // Sorts only the rows now shown, so a search result stays filtered. On sorts dates
            // ascending and off sorts them descending, with ties ordered by project name
            // ascending. Dates are compared as text, e.g. "2021-3-5" sorts after "2021-10-1"
            // because '3' follows '1'.
            List<FileTemplateCtrlNew> sortedList = GetChindren();
            if (isOn)
            {
                if (isCustomized)
                {
                    sortedList = sortedList.OrderBy(o => ((Customized.CabProjectData)o.data).ProjectInfo.Date).ThenBy(o => ((Customized.CabProjectData)o.data).ProjectInfo.ProjectName).ToList();
                }
                else
                {
                    sortedList = sortedList.OrderBy(o => ((Systematic.HouseOfferPrice)o.data).ProjectInfo.Date).ThenBy(o => ((Systematic.HouseOfferPrice)o.data).ProjectInfo.ProjectName).ToList();
                }
            }
            else
            {
                if (isCustomized)
                {
                    sortedList = sortedList.OrderByDescending(o => ((Customized.CabProjectData)o.data).ProjectInfo.Date).ThenBy(o => ((Customized.CabProjectData)o.data).ProjectInfo.ProjectName).ToList();
                }
                else
                {
                    sortedList = sortedList.OrderByDescending(o => ((Systematic.HouseOfferPrice)o.data).ProjectInfo.Date).ThenBy(o => ((Systematic.HouseOfferPrice)o.data).ProjectInfo.ProjectName).ToList();
                }
            }
            // Rows are rebuilt from the sorted rows' files rather than reordered.
            ClearChildren();
            // Instantiate appends each row as the last child of the new content, so the rows
            // appear in sortedList order.
            CreateItems(sortedList);

        }

        private void CreateItems(List<FileInfo> filesList)
        {
            filesList.ForEach(fileInfo => { Instantiate(itemTemplate, scrollRect.content.transform).Init(fileInfo); });
        }
        /// <summary>
        /// Builds new rows from the files of existing rows in list order, so each file is read and
        /// parsed again.
        /// </summary>
        private void CreateItems(List<FileTemplateCtrlNew> selectedList)
        {
            selectedList.ForEach(temp => { Instantiate(itemTemplate, scrollRect.content.transform).Init(temp.fileInfo); });
        }

        private void ClearChildren()
        {
            // Destroying the content object drops every row at once; Destroy is deferred to the
            // end of the frame, but scrollRect.content points to the new copy straight away, so
            // new rows go there.
            Destroy(scrollRect.content.gameObject);
            // The copy is placed under the viewport, so the scroll rect scrolls it as its content.
            scrollRect.content = Instantiate(connectTemplate, scrollRect.viewport.transform);
            scrollRect.content.name = "content";
        }

        /// <summary>
        /// Returns the .json files of the current kind's folder, or an empty list when the folder
        /// doesn't exist.
        /// </summary>
        private List<FileInfo> LoadJsonFiles()
        {
            string p;
            if (isCustomized)
            {
                string p1 = CommFun.CommFuns.GetFileLoadOutPath(Config.ConfigInfo.OfferDataPath);
                p = CommFun.CommFuns.GetFileLoadOutPath(Config.ConfigInfo.OfferDataPath_Customized);
                // The general OfferDataPath folder is deleted only when it existed and every move
                // succeeded; a failed move leaves it in place along with the files not yet moved.
                if (MoveFiles2DstDirectory(p1, p))
                {
                    DelectDirectiory(p1);
                }
            }
            else
            {
                p = CommFun.CommFuns.GetFileLoadOutPath(Config.ConfigInfo.OfferDataPath_Systematic);
            }

            var fileInfo = new FileInfo[] { };
            if (Directory.Exists(p))
            {
                fileInfo = new DirectoryInfo(p).GetFiles("*.json");
            }
            return fileInfo.ToList();
        }

        /// <summary>
        /// Returns false when the source folder is missing or a move throws; files moved before the
        /// failure stay in the destination.
        /// </summary>
        private bool MoveFiles2DstDirectory(string currentDirectory, string dstDirectory)
        {
            var directory = new DirectoryInfo(currentDirectory);
            if (!directory.Exists)
                return false;
            var files = directory.GetFiles("*.json").ToList();
            try
            {
                files.ForEach(file =>
                {
                    // The path is joined by plain concatenation, so dstDirectory must end with a
                    // separator; FileInfo.MoveTo throws if a file of that name is already there.
                    file.MoveTo(dstDirectory + file.Name);
                });
            }
            catch (System.Exception e)
            {
                Debug.LogError(e.Message);
                return false;
            }
            Debug.Log(string.Format("json文件从\n目录:{0}\n到\n目录:{1}移动完毕", currentDirectory, dstDirectory));
            return true;
        }

        private void DelectDirectiory(string directoryPath)
        {
            var directory = new DirectoryInfo(directoryPath);
            if (directory.Exists)
            {
                // The recursive delete also removes any non-JSON files and subfolders left behind.
                directory.Delete(true);
                Debug.Log(string.Format("文件夹:{0}已删除", directory.FullName));
            }
            else
            {
                Debug.Log(string.Format("文件夹:{0}不存在", directory.FullName));
            }
        }

        private void GoBack()
        {
            UIMgr.Instance.Close("PriceOffersGatheredViewNew");
        }

        private void OpenManagePanel()
        {
            // Hides the bar holding the manage button and shows the select-all bar; Cancel
            // reverses both.
            openManagePanel.transform.parent.gameObject.SetActive(false);
            selectAll.transform.parent.gameObject.SetActive(true);
            ShowToggles(true);
        }

        private void ShowToggles(bool isShow)
        {
            scrollRect.content.GetComponentsInChildren<FileTemplateCtrlNew>().ToList().ForEach(item => { item.ShowToggle(isShow); });
        }

        private void SelectAllToggles(bool isOn)
        {
            // Applies to every row currently shown, which after a search means only the matching
            // rows.
            GetChindren().ForEach(item => { item.select.isOn = isOn; });
        }

        private List<FileTemplateCtrlNew> GetChindren()
        {
            return scrollRect.content.GetComponentsInChildren<FileTemplateCtrlNew>().ToList();
        }

        /// <summary>
        /// Exports the data of the rows whose toggle is on as one list. With nothing selected, a
        /// hint is shown and manage mode stays open.
        /// </summary>
        private void GatherShare()
        {
            var childs = GetChindren();

            if (isCustomized)
            {
                List<Customized.CabProjectData> dataList = new List<Customized.CabProjectData>();
                childs.ForEach(item => { if (item.select.isOn) dataList.Add(new Customized.CabProjectData(item.data)); });
                if (dataList.Count == 0)
                {
                    UIMgr.Instance.Open("HintInfoView", false, hint => { hint.GetComponent<HintInfoView>().SetInit("请选择需要汇总的方案", 3); });
                    return;
                }
                OfferDataCvtJsonToExcelByNPOI.Init<List<Customized.CabProjectData>>(dataList);
            }
            else
            {
                List<Systematic.HouseOfferPrice> dataList = new List<Systematic.HouseOfferPrice>();
                // The HouseOfferPrice(object) constructor copies both references, so the exported
                // objects share ProjectInfo and ReginDataList with the rows.
                childs.ForEach(item => { if (item.select.isOn) dataList.Add(new Systematic.HouseOfferPrice(item.data)); });
                if (dataList.Count == 0)
                {
                    UIMgr.Instance.Open("HintInfoView", false, hint => { hint.GetComponent<HintInfoView>().SetInit("请选择需要汇总的方案", 3); });
                    return;
                }
                OfferDataCvtJsonToExcelByNPOI.Init<List<Systematic.HouseOfferPrice>>(dataList);
            }
            // Reached only after an export call, and it leaves manage mode.
            Cancel();
        }

        /// <summary>
        /// The row is destroyed and its file deleted only if the toggle is on.
        /// </summary>
        private void DelectSelected()
        {
            scrollRect.content.GetComponentsInChildren<FileTemplateCtrlNew>().ToList().ForEach(item =>
            {
                if (item.select.isOn)
                {
                    Destroy(item.gameObject);
                    // Destroy is deferred to the end of the frame, so item and its fileInfo can
                    // still be used here.
                    item.fileInfo.Delete();
                }
            });
            Cancel();
        }

        private void Cancel()
        {
            openManagePanel.transform.parent.gameObject.SetActive(true);
            selectAll.transform.parent.gameObject.SetActive(false);
            // If select-all was on, turning it off fires SelectAllToggles(false), which clears
            // every row toggle before ShowToggles hides them.
            selectAll.isOn = false;
            ShowToggles(false);
        }

        private void ClearFiled()
        {
            // Emptying the text also hides the clear button through the onValueChanged listener.
            // The reload that follows restores every file of the current kind, undoing a search.
            searchFiled.text = "";
            ClearChildren();
            CreateItems(LoadJsonFiles());
        }

        /// <summary>
        /// Filters only the rows already shown, so a second search narrows the first result;
        /// matching is left to ProjectInformation.Contains.
        /// </summary>
        private void Search(string keyWords)
        {
            // An empty keyword shows a hint and leaves the current list untouched.
            if (string.IsNullOrEmpty(keyWords))
            {
                UIMgr.Instance.Open("HintInfoView", false, hint => { hint.GetComponent<HintInfoView>().SetInit("关键字不能为空!", 3); });
                return;
            }
            List<FileTemplateCtrlNew> selectedList = new List<FileTemplateCtrlNew>();

            scrollRect.content.GetComponentsInChildren<FileTemplateCtrlNew>().ToList().ForEach(item =>
            {
                if (isCustomized)
                {
                    if (((Customized.CabProjectData)item.data).ProjectInfo.Contains(keyWords))
                        selectedList.Add(item);
                }
                else
                {
                    if (((Systematic.HouseOfferPrice)item.data).ProjectInfo.Contains(keyWords))
                        selectedList.Add(item);
                }

            });
            ShowSelectedResult(selectedList);
        }
        private void Search()
        {
            Search(searchFiled.text);
        }

        private void ShowSelectedResult(List<FileTemplateCtrlNew> selectedList)
        {
            ClearChildren();
            CreateItems(selectedList);
        }
    }
}
