/*
 * Holds one set of feature switches, count limits and text strings for the program, and derives
 * three answers from them. The constructor gives most settings a starting value by assigning
 * through the public properties, and each property simply reads or writes its own private field,
 * so callers may change any value in any order after construction. The welcome text has a second
 * use: the read-only content property returns it, and isBroadcast reports true only when that text
 * is non-empty. isHoliday and isWorkday ignore the stored settings and look only at today's local
 * date, treating Saturday and Sunday as the only non-working days.
 */
namespace BribeRo
{
    /// <summary>
    /// This class is a plain settings holder. Every setting is a read-write property over its own
    /// private field, with no validation, no change notification and no link between switches. Any
    /// rule that ties two settings together has to live in the code that reads or writes them.
    /// </summary>
    public class IF8Config
    {
        /// <summary>
        /// Backing field for IsBaoFang. The constructor turns it on, so a fresh instance starts
        /// with it true rather than with the bool default of false.
        /// </summary>
        private bool isBaoFang;

        /// <summary>
        /// From here down to notifyVipCheckoutSp every field is a bool switch. Besides isBaoFang,
        /// only krsp, homeScreen, dispatchin, setCheZhongSp, shangZhongSp and checkOrderShangPin
        /// start true. The constructor explicitly sets all the others false.
        /// </summary>
        private bool krsp;
        private bool fwkz;
        private bool spkz;
        private bool homeScreen;
        private bool sfjy;
        private bool hycxxymm;
        private bool hymdxymm;
        private bool qxpgxybzk;
        private bool mrjm;
        private bool szfs;
        private bool checkout;
        private bool freeShangPin;
        private bool dispatchin;
        private bool jiShiFanTan;
        private bool jiShiPingJia;
        private bool shortcur;
        private bool tis;
        private bool xuanMei;
        private bool setCheZhong;
        private bool kaoQin;
        private bool cxtpjs;
        private bool cxjjxzjs;
        private bool xrch;
        private bool kaiFangSp;
        private bool freeJiuShuiSp;
        private bool checkYiPaiJiShiSp;
        private bool checkYiYuYueJiShiSp;
        private bool dianZhongSp;
        private bool xuanZhongSp;
        private bool paiZhongSp;
        private bool callZhongSp;
        private bool setCheZhongSp;
        private bool shangZhongSp;
        private bool shortcurSp;
        private bool changeModeSp;
        private bool changeRoomSp;
        private bool cancelBookJiShiSp;
        private bool tuiShangPinSp;
        private bool tuiRoomSp;
        private bool checkOrderShangPin;
        private bool saleSp;
        private bool tisSp;
        private bool jiaZhongSp;
        private bool notifyCheckoutSp;
        private bool checkBillSp;
        private bool notifyVipCheckoutSp;
        /// <summary>
        /// The four menu counts are plain ints with no lower or upper bound. The constructor seeds
        /// them with 10, 20, 10 and 20 in declaration order, so each sub-level value starts at
        /// twice its top-level counterpart.
        /// </summary>
        private int menumodels;
        private int submenumodels;
        private int menuitems;
        private int submenuitems;
        /// <summary>
        /// Seeded with 20 by the constructor. Like the other counts, a zero or negative number is
        /// stored exactly as given.
        /// </summary>
        private int freeShangPinNumber;
        /// <summary>
        /// Seeded with 10 by the constructor and never read by any member of this class.
        /// </summary>
        private int jiShiTypeNumber;
        /// <summary>
        /// Backing store for Welcome, which the content property and isBroadcast both read.
        /// </summary>
        private string welcome;
        /// <summary>
        /// Starts as an empty string. No shown member reads it except its own property.
        /// </summary>
        private string recommend;
        /// <summary>
        /// The constructor never touches these two switches, so both start false from the bool
        /// default.
        /// </summary>
        private bool selectBellType;
        private bool selectServertItem;
        /// <summary>
        /// The constructor never assigns this field, so HardWareContact returns null until a caller
        /// sets it. Welcome and Recommend, by contrast, start as empty strings.
        /// </summary>
        private string hardWareContact;

        /// <summary>
        /// Assigns starting values through the properties rather than the fields. Because every
        /// setter only stores its value, the result is the same as writing the fields directly, and
        /// the order of these assignments does not matter.
        /// </summary>
        public IF8Config()
        {
            this.IsBaoFang = true;
            this.Krsp = true;
            this.Fwkz = false;
            this.Spkz = false;
            this.Home_screen = true;
            this.SFJY = false;
            this.HYCXXYMM = false;
            this.HYMDXYMM = false;
            this.QXPGXYBZK = false;
            this.MRJM = false;
            this.Szfs = false;
            this.Checkout = false;
            this.Free_shang_pin = false;
            this.Dispatchin = true;
            this.JI_SHI_FAN_TAN = false;
            this.Ji_shi_ping_jia = false;
            this.Shortcur = false;
            this.Tis = false;
            this.Xuan_mei = false;
            this.Set_che_zhong = false;
            this.Kao_qin = false;
            this.CXTPJS = false;
            this.CXJJXZJS = false;
            this.XRCH = false;
            this.Kai_fang_sp = false;
            this.Free_jiu_shui_sp = false;
            this.Check_yi_pai_ji_shi_sp = false;
            this.Check_yi_yu_yue_ji_shi_sp = false;
            this.Dian_zhong_sp = false;
            this.Xuan_zhong_sp = false;
            this.Pai_zhong_sp = false;
            this.Call_zhong_sp = false;
            // Set_che_zhong_sp starts true while the similarly named Set_che_zhong starts false.
            // They are separate fields, and nothing keeps them in step.
            this.Set_che_zhong_sp = true;
            this.Shang_zhong_sp = true;
            this.Shortcur_sp = false;
            this.Change_mode_sp = false;
            this.Change_room_sp = false;
            this.Cancel_book_ji_shi_sp = false;
            this.Tui_shang_pin_sp = false;
            this.Tui_room_sp = false;
            this.Check_order_shang_pin = true;
            this.Sale_sp = false;
            this.Tis_sp = false;
            this.Jia_zhong_sp = false;
            this.Notify_checkout_sp = false;
            this.Check_bill_sp = false;
            this.Notify_vip_checkout_sp = false;
            // The counts are written after all the switches. Changing any of these numbers changes
            // only the starting value, because no member of this class reads them.
            this.Menumodels = 10;
            this.Submenumodels = 20;
            this.Menuitems = 10;
            this.Submenuitems = 20;
            this.Free_shang_pin_number = 20;
            this.Ji_shi_type_number = 10;
            // Welcome starts empty rather than null, so on a fresh instance content returns an
            // empty string and isBroadcast returns false.
            this.Welcome = "";
            this.Recommend = "";
        }

        /// <summary>
        /// Property for isBaoFang. Like every property down to HardWareContact, get returns the
        /// field and set stores the value with no check.
        /// </summary>
        public bool IsBaoFang
        {
            get
            {
                return this.isBaoFang;
            }
            set
            {
                this.isBaoFang = value;
            }
        }

        public bool Krsp
        {
            get
            {
                return this.krsp;
            }
            set
            {
                this.krsp = value;
            }
        }

        public bool Fwkz
        {
            get
            {
                return this.fwkz;
            }
            set
            {
                this.fwkz = value;
            }
        }

        public bool Spkz
        {
            get
            {
                return this.spkz;
            }
            set
            {
                this.spkz = value;
            }
        }

        /// <summary>
        /// Exposes the field homeScreen under a different spelling. The constructor sets it through
        /// this property name, so renaming the property means updating that assignment too.
        /// </summary>
        public bool Home_screen
        {
            get
            {
                return this.homeScreen;
            }
            set
            {
                this.homeScreen = value;
            }
        }

        public bool SFJY
        {
            get
            {
                return this.sfjy;
            }
            set
            {
                this.sfjy = value;
            }
        }

        public bool HYCXXYMM
        {
            get
            {
                return this.hycxxymm;
            }
            set
            {
                this.hycxxymm = value;
            }
        }

        public bool HYMDXYMM
        {
            get
            {
                return this.hymdxymm;
            }
            set
            {
                this.hymdxymm = value;
            }
        }

        public bool QXPGXYBZK
        {
            get
            {
                return this.qxpgxybzk;
            }
            set
            {
                this.qxpgxybzk = value;
            }
        }

        public bool MRJM
        {
            get
            {
                return this.mrjm;
            }
            set
            {
                this.mrjm = value;
            }
        }

        public bool Szfs
        {
            get
            {
                return this.szfs;
            }
            set
            {
                this.szfs = value;
            }
        }

        public bool Checkout
        {
            get
            {
                return this.checkout;
            }
            set
            {
                this.checkout = value;
            }
        }

        public bool Free_shang_pin
        {
            get
            {
                return this.freeShangPin;
            }
            set
            {
                this.freeShangPin = value;
            }
        }

        public bool Dispatchin
        {
            get
            {
                return this.dispatchin;
            }
            set
            {
                this.dispatchin = value;
            }
        }

        public bool JI_SHI_FAN_TAN
        {
            get
            {
                return this.jiShiFanTan;
            }
            set
            {
                this.jiShiFanTan = value;
            }
        }

        public bool Ji_shi_ping_jia
        {
            get
            {
                return this.jiShiPingJia;
            }
            set
            {
                this.jiShiPingJia = value;
            }
        }

        public bool Shortcur
        {
            get
            {
                return this.shortcur;
            }
            set
            {
                this.shortcur = value;
            }
        }

        public bool Tis
        {
            get
            {
                return this.tis;
            }
            set
            {
                this.tis = value;
            }
        }

        public bool Xuan_mei
        {
            get
            {
                return this.xuanMei;
            }
            set
            {
                this.xuanMei = value;
            }
        }

        /// <summary>
        /// Separate from Set_che_zhong_sp further down; writing one never changes the other.
        /// </summary>
        public bool Set_che_zhong
        {
            get
            {
                return this.setCheZhong;
            }
            set
            {
                this.setCheZhong = value;
            }
        }

        public bool Kao_qin
        {
            get
            {
                return this.kaoQin;
            }
            set
            {
                this.kaoQin = value;
            }
        }

        public bool CXTPJS
        {
            get
            {
                return this.cxtpjs;
            }
            set
            {
                this.cxtpjs = value;
            }
        }

        public bool CXJJXZJS
        {
            get
            {
                return this.cxjjxzjs;
            }
            set
            {
                this.cxjjxzjs = value;
            }
        }

        public bool XRCH
        {
            get
            {
                return this.xrch;
            }
            set
            {
                this.xrch = value;
            }
        }

        public bool Kai_fang_sp
        {
            get
            {
                return this.kaiFangSp;
            }
            set
            {
                this.kaiFangSp = value;
            }
        }

        public bool Free_jiu_shui_sp
        {
            get
            {
                return this.freeJiuShuiSp;
            }
            set
            {
                this.freeJiuShuiSp = value;
            }
        }

        public bool Check_yi_pai_ji_shi_sp
        {
            get
            {
                return this.checkYiPaiJiShiSp;
            }
            set
            {
                this.checkYiPaiJiShiSp = value;
            }
        }

        public bool Check_yi_yu_yue_ji_shi_sp
        {
            get
            {
                return this.checkYiYuYueJiShiSp;
            }
            set
            {
                this.checkYiYuYueJiShiSp = value;
            }
        }

        public bool Dian_zhong_sp
        {
            get
            {
                return this.dianZhongSp;
            }
            set
            {
                this.dianZhongSp = value;
            }
        }

        public bool Xuan_zhong_sp
        {
            get
            {
                return this.xuanZhongSp;
            }
            set
            {
                this.xuanZhongSp = value;
            }
        }

        public bool Pai_zhong_sp
        {
            get
            {
                return this.paiZhongSp;
            }
            set
            {
                this.paiZhongSp = value;
            }
        }

        public bool Call_zhong_sp
        {
            get
            {
                return this.callZhongSp;
            }
            set
            {
                this.callZhongSp = value;
            }
        }

        public bool Set_che_zhong_sp
        {
            get
            {
                return this.setCheZhongSp;
            }
            set
            {
                this.setCheZhongSp = value;
            }
        }

        public bool Shang_zhong_sp
        {
            get
            {
                return this.shangZhongSp;
            }
            set
            {
                this.shangZhongSp = value;
            }
        }

        public bool Shortcur_sp
        {
            get
            {
                return this.shortcurSp;
            }
            set
            {
                this.shortcurSp = value;
            }
        }

        public bool Change_mode_sp
        {
            get
            {
                return this.changeModeSp;
            }
            set
            {
                this.changeModeSp = value;
            }
        }

        public bool Change_room_sp
        {
            get
            {
                return this.changeRoomSp;
            }
            set
            {
                this.changeRoomSp = value;
            }
        }

        public bool Cancel_book_ji_shi_sp
        {
            get
            {
                return this.cancelBookJiShiSp;
            }
            set
            {
                this.cancelBookJiShiSp = value;
            }
        }

        public bool Tui_shang_pin_sp
        {
            get
            {
                return this.tuiShangPinSp;
            }
            set
            {
                this.tuiShangPinSp = value;
            }
        }

        public bool Tui_room_sp
        {
            get
            {
                return this.tuiRoomSp;
            }
            set
            {
                this.tuiRoomSp = value;
            }
        }

        public bool Check_order_shang_pin
        {
            get
            {
                return this.checkOrderShangPin;
            }
            set
            {
                this.checkOrderShangPin = value;
            }
        }

        public bool Sale_sp
        {
            get
            {
                return this.saleSp;
            }
            set
            {
                this.saleSp = value;
            }
        }

        public bool Tis_sp
        {
            get
            {
                return this.tisSp;
            }
            set
            {
                this.tisSp = value;
            }
        }

        public bool Jia_zhong_sp
        {
            get
            {
                return this.jiaZhongSp;
            }
            set
            {
                this.jiaZhongSp = value;
            }
        }

        public bool Notify_checkout_sp
        {
            get
            {
                return this.notifyCheckoutSp;
            }
            set
            {
                this.notifyCheckoutSp = value;
            }
        }

        public bool Check_bill_sp
        {
            get
            {
                return this.checkBillSp;
            }
            set
            {
                this.checkBillSp = value;
            }
        }

        public bool Notify_vip_checkout_sp
        {
            get
            {
                return this.notifyVipCheckoutSp;
            }
            set
            {
                this.notifyVipCheckoutSp = value;
            }
        }

        /// <summary>
        /// Accepts any int, including zero or negatives. A caller that uses this as a size has to
        /// check the range itself.
        /// </summary>
        public int Menumodels
        {
            get
            {
                return this.menumodels;
            }
            set
            {
                this.menumodels = value;
            }
        }

        public int Submenumodels
        {
            get
            {
                return this.submenumodels;
            }
            set
            {
                this.submenumodels = value;
            }
        }

        public int Menuitems
        {
            get
            {
                return this.menuitems;
            }
            set
            {
                this.menuitems = value;
            }
        }

        public int Submenuitems
        {
            get
            {
                return this.submenuitems;
            }
            set
            {
                this.submenuitems = value;
            }
        }

        /// <summary>
        /// Stored independently of the Free_shang_pin switch. Turning the switch off leaves this
        /// number unchanged at whatever it last held, 20 by default.
        /// </summary>
        public int Free_shang_pin_number
        {
            get
            {
                return this.freeShangPinNumber;
            }
            set
            {
                this.freeShangPinNumber = value;
            }
        }

        public int Ji_shi_type_number
        {
            get
            {
                return this.jiShiTypeNumber;
            }
            set
            {
                this.jiShiTypeNumber = value;
            }
        }

        /// <summary>
        /// A null written here is kept as null. content then returns null, and isBroadcast still
        /// returns false because it tests with string.IsNullOrEmpty.
        /// </summary>
        public string Welcome
        {
            get
            {
                return this.welcome;
            }
            set
            {
                this.welcome = value;
            }
        }

        /// <summary>
        /// Starts empty. Nothing in this class derives any value from it.
        /// </summary>
        public string Recommend
        {
            get
            {
                return this.recommend;
            }
            set
            {
                this.recommend = value;
            }
        }

        /// <summary>
        /// Defaults to false because the constructor never assigns it. The same holds for
        /// SelectServertItem below.
        /// </summary>
        public bool SelectBellType
        {
            get
            {
                return this.selectBellType;
            }
            set
            {
                this.selectBellType = value;
            }
        }

        public bool SelectServertItem
        {
            get
            {
                return this.selectServertItem;
            }
            set
            {
                this.selectServertItem = value;
            }
        }

        /// <summary>
        /// Returns null on a fresh instance because the constructor never assigns the backing
        /// field.
        /// </summary>
        public string HardWareContact
        {
            get
            {
                return this.hardWareContact;
            }
            set
            {
                this.hardWareContact = value;
            }
        }

        /// <summary>
        /// 下发计划的内容，即欢迎语
        /// </summary>
        public string content
        {
            // Reads through the Welcome property, so any value set there, including null, appears
            // here at once. There is no setter, so this text can only be changed through Welcome.
            get
            {
                return this.Welcome;
            }
        }

        /// <summary>
        /// 今天是否是节假日（周六、周日）
        /// </summary>
        public bool isHoliday()
        {
            // Uses the local calendar date from DateTime.Today. On a Saturday the first comparison
            // is true and the expression short-circuits; on a Sunday the second comparison
            // decides; on a Wednesday both are false, so the method returns false. Public holidays
            // that fall on a weekday are not recognised.
            return System.DateTime.Today.DayOfWeek == System.DayOfWeek.Saturday || System.DateTime.Today.DayOfWeek == System.DayOfWeek.Sunday;
        }

        public bool isWorkday()
        {
            // Defined only as the negation of isHoliday, so Monday through Friday return true and
            // weekends return false. Any change to the weekend rule in isHoliday applies here
            // automatically.
            return !this.isHoliday();
        }

        /// <summary>
        /// 有欢迎语时播报
        /// </summary>
        public bool isBroadcast()
        {
            // For example, with Welcome set to a greeting this returns true, while an empty
            // Welcome (its initial value) or a null one returns false. A string made only of
            // spaces counts as non-empty, so it also returns true.
            return !string.IsNullOrEmpty(this.content);
        }
    }
}
