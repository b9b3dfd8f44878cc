using System.Collections.Generic;
using UIClass;
using UnityEngine;
using UnityEngine.UI;

namespace Scheme
{
	/// <summary>
	/// Room size container. The defaults give a 3000 x 3000 room that is 2800 high.
	/// </summary>
	public class RoomScheme {
		/// <summary>
		/// 房间宽度
		/// </summary>
		public int width=3000;
		/// <summary>
		/// 房间深度
		/// </summary>
		public int depth=3000;
		/// <summary>
		/// 房间高度
		/// </summary>
		public int height=2800;
		/// <summary>
		/// Vector order is (width, height, depth), so height maps to y and depth to z. This is not
		/// the order the fields are declared in.
		/// </summary>
		public Vector3 Size(){
			return new Vector3(width,height,depth);
		}
		/// <summary>
		/// One layout scheme per wall direction. Adding a second scheme for the same direction
		/// needs the indexer, because Add throws on a duplicate key.
		/// </summary>
		public Dictionary<SchemeDirection,FCLScheme> fclScheme = new Dictionary<SchemeDirection, FCLScheme>();
		
	}
	/// <summary>
	/// 一套完整柜体布局方案
	/// </summary>
	public class FCLScheme{
		/// <summary>
		/// 柜体宽
		/// </summary>
		public int width;
		/// <summary>
		/// 柜体高
		/// </summary>
		public int height;
		/// <summary>
		/// 柜体深度
		/// </summary>
		public int depth;
		/// <summary>
		/// 底柜宽
		/// </summary>
		public int diGuiWidth;
		/// <summary>
		/// 吊柜宽
		/// </summary>
		public int diaoGuiWidth;
		/// <summary>
		/// 布局的  长宽 比例
		/// </summary>
		public RectTransfromData rect=new RectTransfromData();
		/// <summary>
		/// 柜子的方案
		/// </summary>
		public List<UIFrame> listRect=new List<UIFrame>();
	}
	
	/// <summary>
	/// 一个柜子单元
	/// </summary>
	public class UIFrame{
		/// <summary>
		/// 柜子退进
		/// </summary>
		public int retract;
		public string  name="";
		public RectTransfromData data=new RectTransfromData();
		/// <summary>
		/// 	初始化 RectTransfromData 的款 高度
		/// </summary>
		/// <param name="_retract">退进</param>
		/// <param name="_name">名字</param>
		/// <param name="pos">位置</param>
		/// <param name="size">宽度高度</param>
		public UIFrame(int _retract ,string _name,Vector3 pos ,Vector2 size ) {
			retract=_retract;
			name=_name;
			data.SetPos(pos);
			data.SetSize(size);
		}
		
	}
	
	
	/// <summary>
	/// Internal to the assembly, unlike the other scheme classes.
	/// </summary>
	class SchemeParameter{
		/// <summary>
		/// 地柜 宽度
		/// </summary>
		public int diGuiWidth;
		/// <summary>
		/// 吊柜 宽度
		/// </summary>
		public int diaoGuiWidth;
		/// <summary>
		/// 底柜 高度
		/// </summary>
		public int diGuiHeight;
		/// <summary>
		/// 顶柜 高度
		/// </summary>
		public int dingGuiHeight;
		/// <summary>
		/// 侧柜 宽度
		/// </summary>
		public int ceGuiWidth;
		/// <summary>
		/// 柜体 的深度
		/// </summary>
		public int guiTiShenDu;
		/// <summary>
		/// 上柜 的深度
		/// </summary>
		public int shangGuiShenDu;
		/// <summary>
		/// 柜子合起来的总长度
		/// </summary>
		public int guiTiAllWidth;
		public int guiTiAllHeight;
		/// <summary>
		/// 顶部 收口的 尺寸
		/// </summary>
		public int dingShouKouHeight;
		/// <summary>
		/// 剩余的左侧 填充 柜台 收口 的 宽度
		/// </summary>
		public int leftCeShouKouWidth;
		/// <summary>
		/// 剩余的右侧 填充 柜台 收口 的 宽度
		/// </summary>
		public int rightCeShouKouWidth;
		
	}
	
	public class DepthSize {
		/// <summary>
		/// 柜体深度配置
		/// example 550mm
		/// </summary>
		public int guiTi;
		/// <summary>
		/// 上柜深度配置
		/// example 地柜深度550
		/// </summary>
		public int shangGui;
	}
	
	
	
	
	
}
