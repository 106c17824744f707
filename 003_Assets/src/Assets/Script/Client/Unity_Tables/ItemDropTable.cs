/*
 * Loads a table that maps each integer id in column 0 to amounts of seventeen item types, one type
 * per column from 1 to 17, and keeps the result in _data for GetData. LoadFile empties or creates
 * _data and lets the base CSVLoader read the file into _text. It then walks every line after the
 * first, building one inner dictionary per id. Only nonzero amounts become entries, so a type
 * missing from an inner dictionary stands for an amount of 0.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemDropTable : CSVLoader<ItemDropTable>
{
    //멤버변수
    protected Dictionary<int, Dictionary<ItemController.E_ITEM_TYPE, int>> _data; //드랍아이템 지급정보 딕셔너리 id(몬스터id or 미션보상id) -> itemType-> value
    //멤버변수

    //메소드
    public ItemDropTable() { }
    //메소드

    public Dictionary<int, Dictionary<ItemController.E_ITEM_TYPE, int>> GetData()
    {
        return _data;
    }

    public override bool LoadFile(string filePath)
    {
        //데이터가 있으면 정리
        if (_data != null)
        {
            // Clearing instead of replacing keeps the same dictionary instance, so a reference
            // handed out earlier by GetData also sees the reloaded rows.
            _data.Clear();
        }
        else
        {
            _data = new Dictionary<int, Dictionary<ItemController.E_ITEM_TYPE, int>>();
        }

        //부모클래스 로딩처리
        if (!base.LoadFile(filePath))
        {
            // _data has already been emptied at this point, so after a failed load GetData returns
            // an empty table rather than the previous contents.
            return false;
        }
        else
        {
            // Starts at 1, so the first line of _text is never parsed as data.
            for (int i = 1; i < _text.Length; i++)
            {
                string[] temp_data = _text[i].Split(',');
                // A line that yields fewer than two fields with commas is retried with tabs, so
                // either separator works; a line with neither, such as an empty one, is skipped.
                if (temp_data.Length < 2)
                {
                    temp_data = _text[i].Split('\t');
                    if (temp_data.Length < 2)
                    { continue; }
                }

                int value;
                int id = 0;
                // Lines whose first field is not an integer are ignored entirely. Every accepted
                // line must have at least 18 fields, because columns 1 to 17 are indexed directly.
                if (int.TryParse(temp_data[0], out id))
                {
                    // A repeated id adds to its existing inner dictionary instead of replacing it,
                    // but if it gives the same item type a nonzero amount a second time,
                    // Dictionary.Add throws.
                    if (!_data.ContainsKey(id))
                    {
                        _data.Add(id, new Dictionary<ItemController.E_ITEM_TYPE, int>());
                    }

                    // TryParse leaves value at 0 when the cell is empty or not a number, so such a
                    // cell counts as an explicit 0 and adds nothing. For example, with 50, 0 and
                    // abc in columns 1 to 3, the id gets only E_ITEM_Z_DOLLAR with 50.
                    int.TryParse(temp_data[1], out value);
                    if (value != 0)
                    {
                        _data[id].Add(ItemController.E_ITEM_TYPE.E_ITEM_Z_DOLLAR, value);
                    }

                    // Each column is bound to one fixed item type by its position, so reordering
                    // the file's columns changes which type receives each amount.
                    int.TryParse(temp_data[2], out value);
                    if (value != 0)
                    {
                        _data[id].Add(ItemController.E_ITEM_TYPE.E_ITEM_Z_DOLLARS, value);
                    }

                    int.TryParse(temp_data[3], out value);
                    if (value != 0)
                    {
                        _data[id].Add(ItemController.E_ITEM_TYPE.E_ITEM_Z_BANDAGE, value);
                    }

                    int.TryParse(temp_data[4], out value);
                    if (value != 0)
                    {
                        _data[id].Add(ItemController.E_ITEM_TYPE.E_ITEM_Z_BLOOD_BAG, value);
                    }

                    int.TryParse(temp_data[5], out value);
                    if (value != 0)
                    {
                        _data[id].Add(ItemController.E_ITEM_TYPE.E_ITEM_Z_ADRENALINE, value);
                    }

                    int.TryParse(temp_data[6], out value);
                    if (value != 0)
                    {
                        _data[id].Add(ItemController.E_ITEM_TYPE.E_ITEM_Z_ASPIRIN, value);
                    }

                    int.TryParse(temp_data[7], out value);
                    if (value != 0)
                    {
                        _data[id].Add(ItemController.E_ITEM_TYPE.E_ITEM_Z_ENERGY_DRINK, value);
                    }

                    int.TryParse(temp_data[8], out value);
                    if (value != 0)
                    {
                        _data[id].Add(ItemController.E_ITEM_TYPE.E_ITEM_Z_BLOCK_SEE, value);
                    }

                    int.TryParse(temp_data[9], out value);
                    if (value != 0)
                    {
                        _data[id].Add(ItemController.E_ITEM_TYPE.E_ITEM_Z_LIMITED_MOVE, value);
                    }

                    int.TryParse(temp_data[10], out value);
                    if (value != 0)
                    {
                        _data[id].Add(ItemController.E_ITEM_TYPE.E_ITEM_Z_LIMITED_SKILL, value);
                    }

                    int.TryParse(temp_data[11], out value);
                    if (value != 0)
                    {
                        _data[id].Add(ItemController.E_ITEM_TYPE.E_ITEM_Z_LIMITED_ZOMBIE, value);
                    }

                    int.TryParse(temp_data[12], out value);
                    if (value != 0)
                    {
                        _data[id].Add(ItemController.E_ITEM_TYPE.E_ITEM_Z_REVIVAL, value);
                    }

                    int.TryParse(temp_data[13], out value);
                    if (value != 0)
                    {
                        _data[id].Add(ItemController.E_ITEM_TYPE.E_ITEM_Z_BOMB, value);
                    }

                    int.TryParse(temp_data[14], out value);
                    if (value != 0)
                    {
                        _data[id].Add(ItemController.E_ITEM_TYPE.E_ITEM_Z_SPEEDUP, value);
                    }

                    int.TryParse(temp_data[15], out value);
                    if (value != 0)
                    {
                        _data[id].Add(ItemController.E_ITEM_TYPE.E_ITEM_Z_SHEILD, value);
                    }

                    int.TryParse(temp_data[16], out value);
                    if (value != 0)
                    {
                        _data[id].Add(ItemController.E_ITEM_TYPE.E_ITEM_Z_EXPUP, value);
                    }

                    int.TryParse(temp_data[17], out value);
                    if (value != 0)
                    {
                        // Column 17 is the last one read, and any fields after it are ignored.
                        _data[id].Add(ItemController.E_ITEM_TYPE.E_ITEM_Z_MONEYUP, value);
                    }
                }
            }

            // Returns true even when no line produced an entry.
            return true;
        }
    }
}
