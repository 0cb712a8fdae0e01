/*
 * Enumerations used by server data. Most members have explicit numbers, while ItemCategories
 * counts up from 0 in declared order.
 */
namespace Server.Data
{
    public enum ChatType
    {
        TextOrSymbol = 0,
    }

    public enum ExtComponentCategory
    {
        PlayerProp = 0,
    }

    public enum ExRoleProp
    {
        MinAttack = 0,
        MinMagicAttack = 2,
        MinWizardry = 4,
    }

    public enum ModifyParamFrom
    {
        TransExcrtement = 1,
    }

    public enum EOccupationType
    {
        ZhanShi = 0,
        FaShi = 1,
        DaoShi = 2,
    }

    /// <summary>
    /// Goods categories; the names are also the attribute names of the test role file.
    /// </summary>
    public enum ItemCategories
    {
        /// <summary>
        /// ItemWuQi is 0 and each later member one more, through ItemDaTuoJian at 21, so inserting
        /// a member shifts the number of each one after it.
        /// </summary>
        ItemWuQi = 0,
        ItemTouKui,
        ItemKaiJia,
        ItemYaoDai,
        ItemHuShou,
        ItemXieZi,
        ItemXiangLian,
        ItemJieZhi,
        ItemShiPin,
        ItemYaoPin,
        ItemCaiLiao,
        ItemRenWu,
        ItemChiBang,
        ItemLieHunJian,
        ItemTuJian,
        ItemZuoQi,
        ItemShiZhuang,
        ItemHunShi,
        ItemBaoShi,
        ItemJuanZhou,
        ItemXunZhang,
        ItemDaTuoJian,
    }
}
