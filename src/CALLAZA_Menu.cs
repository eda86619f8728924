/*
 * CALLAZA_e_MenuStruct numbers the positions 0 to 9 of a menu record's fields, with length 10 as
 * their count; CALLAZA_e_MenuInfo gives each menu kind a character code value.
 */
using CALLAZA.Base;
using SAPbobsCOM;

namespace CALLAZA.AUTOMOBILY
{
    internal enum CALLAZA_e_MenuStruct
    {
        level = 0,
        type = 1,
        item = 2,
        txt = 3,
        info = 4,
        img = 5,
        beforeitem = 6,
        modul = 7,
        submodul = 8,
        demo = 9,
        length = 10
    }

    internal enum CALLAZA_e_MenuInfo
    {
        Normal = (int)'N',
        Licence = (int)'L',
        Extended = (int)'E',
        LicenceExtended = (int)'X',
        Upgrade = (int)'U'
    } 
}
