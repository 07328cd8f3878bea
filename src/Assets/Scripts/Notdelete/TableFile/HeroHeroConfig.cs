/// <summary>
/// Plain data record with no behaviour: mostly float fields, several int fields including id, two
/// strings and an int array. Nothing is validated or initialised beyond the language defaults, so
/// unset floats and ints read as zero and the strings and array as null. Any reader of these fields
/// has to handle those defaults itself, since this type sets and checks nothing.
/// </summary>
public class HeroHeroConfig
{
    // Fields
    public float forcegrow;
    public float forceinit;
    public float magdefbasic;
    public float becured;
    public float magichit;
    public float intelligencegrow;
    public float forcecoef;
    public float mprestore_behit;
    public float forcegrad;
    public float intelligencecoef;
    public float mprestore_attack;
    public float hit;
    public string model;
    public float dodge;
    public float mpbase;
    public float atta_de;
    public float hpbase;
    public float intelligenceinit;
    public int id;
    public int prof;
    public float debuffdodge;
    public int fra_id;
    public int height;
    public float staminagrad;
    public int view;
    public int location;
    public float speed;
    public float radius;
    public float magic_de;
    public int show;
    public int star;
    public string icon;
    public float cure;
    public float critdef;
    public float crit;
    public float debuffhit;
    public float staminacoef;
    public float staminainit;
    public float defbasic;
    public int[] ava;
    public float intelligencegrad;
    public float staminagrow;
    public float phyatk;
    public float magicatk;
    public float mprestore_time;

    #region constructor and destructor

    #endregion
}
