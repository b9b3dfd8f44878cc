/*
 * Base record for custom-combination data: a project record whose constructor sets type to 2.
 */
using Data.Common;

namespace CustomCombination {
	public class CustomCombinationBase:DProjectBase {
		public byte belong_type = 1;	// 组合类型

		public CustomCombinationBase() {
			type = 2;
		}
	}
}
