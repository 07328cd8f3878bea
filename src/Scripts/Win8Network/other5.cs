/*
 * Declares message classes for chapter and instance commands: opening chapter and instance boxes,
 * fetching history, quick-finishing an instance a given number of times and refreshing an
 * instance. Each namespace pairs a Request with a Response that passes the same command string to
 * its base. QuickFinish reuses StorageNP.Get.ItemData for its item lists.
 */
namespace ChapterNP.OpenChapterBox
{
    public class ResponseData
    {
    }
    public class Response : cmd_res
    {
        public ResponseData data;
        public Response() : base("pve.openChapBox") { }
    }

    public class RequestData
    {
        public int chapter;
        public int box;
    }
    public class Request : cmd_req
    {
        public RequestData data;

        /// <summary>
        /// box is sent one higher than the value passed, so a caller passing 0 sends 1 and one
        /// passing 2 sends 3. Callers pass the value before this increment.
        /// </summary>
        public Request(int chapter, int box)
            : base("pve.openChapBox")
        {
            data = new RequestData();
            data.chapter = chapter;
            data.box = box + 1;
        }
    }
}

namespace ChapterNP.OpenInstanceBox
{
    public class ResponseItem
    {
        public int id;
        public int num;
    }
    public class ResponseData
    {
        public ResponseItem[] reward;
    }
    public class Response : cmd_res
    {
        public ResponseData data;
        public Response() : base("pve.openInsBox") { }
    }

    public class RequestData
    {
        public int instance;
    }
    public class Request : cmd_req
    {
        public RequestData data;

        /// <summary>
        /// The id argument is stored in the instance field.
        /// </summary>
        public Request(int id)
            : base("pve.openInsBox")
        {
            data = new RequestData();
            data.instance = id;
        }
    }
}

namespace ChapterNP.GetHistory
{
    public class RequestData
    {
    }
    public class Request : cmd_req
    {
        public RequestData data;
        public Request()
            : base("pve.getHistory")
        {
            data = new RequestData();
        }
    }

    public class ChapterReward
    {
        public int[] getted;
        public int cleared;
        public int id;
    }
    public class InstanceData
    {
        public int id;
        public int star;
        public uint ts;
        public int times;
        public int reset;
    }
    /// <summary>
    /// ins holds per-instance records and chap per-chapter reward records; clear_chap and box are
    /// plain int arrays.
    /// </summary>
    public class ResponseData
    {
        public InstanceData[] ins;
        public ChapterReward[] chap;
        public int[] clear_chap;
        public int[] box;
    }
    public class Response : cmd_res
    {
        public ResponseData data;
        public Response() : base("pve.getHistory") { }
    }

}

namespace ChapterNP.QuickFinish
{
    public class ResponseData
    {
        public ResponseItemData[] result;
    }

    public class ResponseItemData
    {
        public int money;
        public int exp;
        public StorageNP.Get.ItemData[] items;
        /// <summary>
        /// Each result entry can carry one nested Thief record alongside money, exp and items.
        /// </summary>
        public Thief thief;
    }

    public class Thief
    {
        public uint findtime;
        public int id;
        public int state;
        public int ttype;
    }

    public class Response : cmd_res
    {
        public ResponseData data;
        public Response() : base("pve.quickFin") { }
    }

    public class RequestData
    {
        public int instance;
        public int times;
    }
    public class Request : cmd_req
    {
        public RequestData data;
        /// <summary>
        /// Both arguments are copied unchanged; times is sent as given, with no range check here.
        /// </summary>
        public Request(int instance, int times)
            : base("pve.quickFin")
        {
            data = new RequestData();
            data.instance = instance;
            data.times = times;
        }
    }
}

namespace ChapterNP.RefreshInstance
{
    public class ResponseData
    {
    }
    public class Response : cmd_res
    {
        public ResponseData data;
        public Response() : base("pve.refreshIns") { }
    }

    public class RequestData
    {
        public int instance;
    }
    public class Request : cmd_req
    {
        public RequestData data;
        /// <summary>
        /// The instance argument is the only value this request sends.
        /// </summary>
        public Request(int instance)
            : base("pve.refreshIns")
        {
            data = new RequestData();
            data.instance = instance;
        }
    }
}
