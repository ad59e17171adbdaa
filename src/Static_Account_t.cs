/// <summary>
/// Builds one account-level row from a CSV row dictionary. Each integer column becomes 0 when its
/// cell is exactly empty and is otherwise parsed with int.Parse, while Remark is copied as text.
/// </summary>
public class Static_Account_t
{
    public int Level;
    public int Exp;
    public int AdsBoxGold;
    public int AdsBoxDiamond;
    public string Remark;
    public Static_Account_t(ref System.Collections.Generic.Dictionary<string,string> rValueSet)    {

            // The indexer throws KeyNotFoundException if the column is absent, and int.Parse
            // throws on non-numeric text such as a lone space. Each column must therefore exist
            // and hold digits or nothing.
            string temLevel= rValueSet["Level"];
            if (temLevel == "")
            {
                Level = 0;
            }
            else
            {
                Level = int.Parse(temLevel);
            }


            string temExp= rValueSet["Exp"];
            if (temExp == "")
            {
                Exp = 0;
            }
            else
            {
                Exp = int.Parse(temExp);
            }


            string temAdsBoxGold= rValueSet["AdsBoxGold"];
            if (temAdsBoxGold == "")
            {
                AdsBoxGold = 0;
            }
            else
            {
                AdsBoxGold = int.Parse(temAdsBoxGold);
            }


            string temAdsBoxDiamond= rValueSet["AdsBoxDiamond"];
            if (temAdsBoxDiamond == "")
            {
                AdsBoxDiamond = 0;
            }
            else
            {
                AdsBoxDiamond = int.Parse(temAdsBoxDiamond);
            }


            string temRemark= rValueSet["Remark"];
            Remark = temRemark;
    }
}
