/*
 * Empty DataBase subclass for a board's hole and slot data, with no fields.
 */
using Data.Common;
using UnityEngine;

namespace Custom.Data.Board
{
	public class DataBoardHoleSlot : DataBase
	{
		public DataBoardHoleSlot()
		{
		}
	}
}
