/*
 * Holds the id-to-text tables for sensor states and gas names, which GatherBase.Notify searches by
 * text to fill StateId and GasId on received messages.
 */
using System.Collections.Generic;

namespace Gather
{
    public class Dictionaries
    {
        public Dictionaries()
        {
        }

        /// <summary>
        /// Notify looks entries up by value, so each text must stay unique for its id to be
        /// predictable. The gatherers' 正常, 低报 and 高报 resolve to 1, 2 and 3, and unmatched text
        /// falls back to 255 in Notify.
        /// </summary>
        public static Dictionary<int, string> StateDictionary = new Dictionary<int, string>(){
                { 1,"正常"},{ 2,"低报"},{3,"高报"},{ 4,"超时"},{5,"其它"},{6,"预热"},{7,"标定错误"},{8,"传感器错误"}
                ,{9,"预警"},{10,"通讯故障"},{11,"超量程"},{12,"待校准"},{13,"标定到期"}
                ,{14,"STE报警" },{15,"SWA报警" }
                ,{16,"一位小数" }
                ,{17,"二位小数" }
                ,{18,"三位小数" }
                ,{255,"未知"}
            };
        /// <summary>
        /// GasName is searched the same way; a name not listed here, including an empty or null
        /// one, yields GasId 255.
        /// </summary>
        public static Dictionary<int, string> GasNameDictionary = new Dictionary<int, string>(){
                {1,"甲烷"},{2,"氨气"},{3,"硫化氢"},{4,"一氧化碳"},{5,"氧气"},{6,"氢气"},{7,"乙烷"},{8,"乙烯"}
                ,{9,"乙炔"},{10,"丙烷"},{11,"丙烯"},{12,"丁烷"},{13,"丁烯"},{14,"丁二烯"},{15,"轻油"},{16,"重油"}
                ,{17,"汽油"},{18,"柴油"},{19,"煤油"},{20,"甲醇"},{21,"乙醇"},{22,"异丙醇"},{23,"甲醛"},{24,"丁醛"}
                ,{25,"丙酮"},{26,"丁酮"},{27,"苯"},{28,"甲苯"},{29,"二甲苯"},{30,"苯乙烯"},{31,"苯酚"},{32,"乙醚"}
                ,{33,"二甲醚"},{34,"石油醚"},{35,"二甲胺"},{36,"三甲胺"},{37,"甲酰胺"},{38,"四氢呋喃"},{39,"醋酸乙酯"}
                ,{ 40,"氯代甲苯"},{41,"环氧乙烷"},{42,"臭氧"},{43,"二氧化硫"},{44,"二氧化氮"},{45,"一氧化氮"},{46,"氯化氢"},{47,"氰化氢"}
                ,{48,"二氧化碳"},{49,"氯气"},{50,"可燃气体"},{51,"丙稀腈"},{52,"氟化氢"},{53,"磷化氢"},{54,"二氧化氯"},{55,"四氢噻酚"},{56,"碘甲烷"}
                ,{57,"三氯甲烷"},{58,"硅烷"},{59,"氯乙烯"},{60,"光气"},{61,"三氢化砷"},{62,"溴化氢"},{63,"二硫化碳"},{64,"环己烷"}
                ,{65,"毒性气体"},{66,"一甲胺"},{67,"甲胺"},{68,"DMF"},{69,"有机胺"},{70,"六氟化硫"},{71,"异丁烯"},{72,"苯胺"}
                ,{73,"双氧水" },{74,"双光气" },{75,"三乙胺" },{76,"乙腈" },{77,"硝酸" },{78,"环氧氯丙烷" }
                ,{79,"二氯丙醇" },{80,"四氯化碳" }
                ,{81,"异丁烷" }
                ,{255,"未知"}
                
            };
    }
}
