/*
 * Battle result types: a shared base with iswin, exp, money, star and items, plus subclasses that
 * add ore, hero or hurt fields.
 */
using StorageNP.Get;

    public class BattleResponseData
    {
        public int iswin;
        public int exp;
        public int money;
        public int star;
        public ItemData[] items;

        /// <summary>
        /// Clears each slot before dropping the array, so any other holder of the same array also
        /// sees nulls. A second call does nothing, since items is null by then.
        /// </summary>
        public void Dispose()
        {
            if (items != null)
            {

                for (int i = 0; i < items.Length; ++i)
                {
                    items[i] = null;
                }
                items = null;
            }
        }
    }

    public class OreBattleResponseData : BattleResponseData
    {
        public int success;
        public int crit;
        public string rivalName;
    }


    public class HeroBattleResponseData : BattleResponseData
    {
        public HeroResultInfo[] heroResultInfoList;
    }
    public class HeroResultInfo
    {
        public int id;
        public int hp;
        public int star;
        public int level;
        public int maxHp;

        /// <summary>
        /// maxMana starts at 1000 unless it is assigned later.
        /// </summary>
        public int maxMana = 1000;
        public int mana;
        public bool dead;
    }

    public class HurtBattleResponseData : BattleResponseData
    {
        public int hurt;
    }
