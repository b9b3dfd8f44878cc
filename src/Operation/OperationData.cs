/*
 * Records usage counts for components and UI operations. OperationDataManage lazily loads one
 * shared OperationData from a JSON file at the configured path. New uses first go into pending
 * dictionaries; Save merges them into the data, empties them and writes the JSON back. Component
 * merges are also forwarded to ConfigDataManger.
 */
using System.Collections.Generic;
using System.IO;
using Config;
using CommFun;
using DG;
using ZalreRen;
namespace Operation
{
    public class OperationData
    {
         /// <summary>
         /// 组件数据 key == 组件号 value = 使用次数
         /// </summary>
         public Dictionary<long,int> useComponent=new Dictionary<long, int>();
         /// <summary>
         /// 操作数据 key 对应 UI  options 的  ID  int == 每个操作都有个唯一的 ID
         /// </summary>
         public  Dictionary<int,int> useOperation=new Dictionary<int, int>();
         
         
         //最近使用组件
         public Dictionary<long,long> latestUsedComponentTime=new Dictionary<long, long>();

         public List<int> latestUsedOperation=new List<int>();



         /// <summary>
         /// The pending count is added to the stored total, and the last time is overwritten. For
         /// example, a stored 3 plus a pending num of 2 forwards 5 to ConfigDataManger.
         /// </summary>
         public void AddUseComponent(long id,UseComponentData data)
         {
             if (useComponent.ContainsKey(id))
             {
                 useComponent[id] = data.num + useComponent[id];
             }
             else
             {
                 useComponent.Add(id,data.num);
             }

             if (latestUsedComponentTime.ContainsKey(id))
             {
                 latestUsedComponentTime[id] = data.lastTime;
             }
             else
             {
                 latestUsedComponentTime.Add(id,data.lastTime);
             }
             
             ConfigDataManger.Instance.AddUseData(id,useComponent[id],data.lastTime);
         }

         /// <summary>
         /// The id is moved to the front of latestUsedOperation, so each id appears once, newest
         /// first. Nothing in this method caps that list's length.
         /// </summary>
         public void AddUsedOperation(int id,int num=1)
         {
             if (useOperation.ContainsKey(id))
             {
                 
                 useOperation[id] = useOperation[id]+num;
             }
             else
             {
                 useOperation.Add(id, num);
             }
             //先剔除 这个 唯一ID
             if (latestUsedOperation.Contains(id))
             {
                 latestUsedOperation.Remove(id);
             }
             //插入元素
             latestUsedOperation.Insert(0,id);
         }
         
        

    }

    /// <summary>
    /// Because the constructor calls Add, a new instance starts with num 1 and the current
    /// timestamp.
    /// </summary>
    public class UseComponentData
    {
        public int num ;
        public long lastTime ;

        public UseComponentData()
        {
            Add();
        }

        /// <summary>
        /// Each call counts one more use and moves lastTime to now.
        /// </summary>
        public void Add()
        {
            num++;
            lastTime = long.Parse(CommFun.CommFuns.GetTimeStampForDateTime(System.DateTime.Now).ToString());
        }
    }
    

    /// <summary>
    /// 获取操作数据
    /// </summary>
    public class OperationDataManage
    {
        /// <summary>
        /// This field is static and shared by every caller. The Instance getter runs Init again
        /// whenever it is null.
        /// </summary>
        private static OperationData data;

        static private OperationDataManage _Instance;

        /// <summary>
        /// A missing file, empty text or a null conversion all fall back to an empty OperationData.
        /// </summary>
        static void Init()
        {
            if (File.Exists(CommFun.CommFuns.GetFileLoadOutPath(ConfigInfo.OperationConfigPath)))
            {
                string operationStr = CommFun.CommFuns.ReadJson(CommFun.CommFuns.GetFileLoadOutPath(ConfigInfo.OperationConfigPath));
                if (!string.IsNullOrEmpty(operationStr))
                {
                    data = JsonHelper.ConvertClass<OperationData>(operationStr);
                }
            }

            if (data == null)
            {
                data =new OperationData();
            }
            
        }

        public static OperationDataManage Instance
        {
            get { if (_Instance == null)
                {
                    _Instance = new OperationDataManage();
                }

                if  (data ==null)
                {
                    Init();
                }
                return _Instance;
            }


        }

        /// <summary>
        /// The getters return the live collections from data. Uses still pending in the will
        /// dictionaries do not appear until Save.
        /// </summary>
        public Dictionary<long,int> GetUseComponent()
        {
            return data.useComponent;
        }
        public Dictionary<long,long> GetLatestUsedComponentTime()
        {
            return data.latestUsedComponentTime;
        }
        public Dictionary<int,int> GetUseOperation()
        {
            return data.useOperation;
        }
        public List<int> GetLatestUsedOperation()
        {
            return data.latestUsedOperation;
        }

        /// <summary>
        /// Pending uses are kept per id until Save. Repeated calls for one id raise its num instead
        /// of adding a new entry.
        /// </summary>
        public Dictionary<long,UseComponentData> willUseComponent = new Dictionary<long, UseComponentData>();
        public Dictionary<int,int> willUseOperation = new Dictionary<int, int>();

        private void WillAddUseComponent(long id)
        {
            if (willUseComponent.ContainsKey(id))
            {
                willUseComponent[id].Add();
            }
            else
            {
                willUseComponent.Add(id,new UseComponentData());
            }
        }
        private void WillAddOperation(int id)
        {
            if (willUseOperation.ContainsKey(id))
            {
                willUseOperation[id] ++;
            }
            else
            {
                willUseOperation.Add(id,1);
            }
        }

        /// <summary>
        /// Pending entries are merged first, then cleared so a later Save cannot count them twice.
        /// The file is written even when nothing was pending.
        /// </summary>
        public void Save()
        {
            if (willUseComponent .Count>0)
            {
                foreach (var temp in willUseComponent)
                {
                    data.AddUseComponent(temp.Key,temp.Value);
                }
                willUseComponent.Clear();
            }

            if (willUseOperation.Count>0)
            {
                foreach (var temp in willUseOperation)
                {
                    // The pending value is a count passed as num. For example, operation 7 used
                    // three times becomes AddUsedOperation(7, 3).
                    data.AddUsedOperation(temp.Key,temp.Value);
                }
                willUseOperation.Clear();
            }

            string path=JsonHelper.ConvertJson(data);
            CommFun.CommFuns.SaveFile(CommFun.CommFuns.GetFileLoadOutPath(ConfigInfo.OperationConfigPath), path);
        }


        /// <summary>
        /// Only buffers the use; it reaches the stored data and ConfigDataManger when Save runs.
        /// </summary>
        public void AddUseComponent(long id)
        {
            WillAddUseComponent(id);

        }
        /// <summary>
        /// Like AddUseComponent, this only buffers the use until Save.
        /// </summary>
        public void AddUseOperation(int id)
        {
            WillAddOperation(id);


        }

        
        
        
    }

}
