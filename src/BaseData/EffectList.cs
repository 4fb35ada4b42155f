/*
 * Wraps one list of ints in a class; _list is null until assigned.
 */
using System.Collections.Generic;

namespace _BaseData
{
	#region 列表
	public class EffectList{
		public List<int> _list;
	}
	#endregion
}
