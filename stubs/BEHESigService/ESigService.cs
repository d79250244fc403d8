// STAND-IN: the host's e-signature service BEHESigService (a sign-in service). It keeps the items
// the components queue for signing; Review / ReviewItems mark the checked ones signed and fire the
// session event "SIGN.<type>" with the stub "<id>^<type>^<state>" (state 1 = Signed). It asks for
// no e-signature code itself.
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using SELNONEX;

namespace BEHESigService
{
    /// <summary>The state of a queued item. Signed, ssChecked, tssPendingSign and BES_Packaged are
    /// queued to be signed at review; NotSigned and SaveOnly are left unchecked.</summary>
    public enum TxSignState
    {
        NotSigned = 0,
        Signed = 1,
        SaveOnly = 2,
        tssPendingSign = 3,
        BES_Packaged = 4,
        ssChecked = 5,
    }

    public interface ESigService
    {
        void RegisterGroup(string Group);
        void RegisterType(int Type, string Group);
        void Add(int Type, string ID, string Text, string Description, TxSignState State);
        void Remove(int Type, string ID);
        bool Exist(int Type, string ID);
        bool Review(bool Silent);
        bool ReviewItems(int Type, string ID);
    }

    [ProgId("BEHESigService.ESigService")]
    public class ESigServiceClass : ESigService
    {
        public class Item
        {
            public int Type;
            public string ID;
            public string Text;
            public string Description;
            public TxSignState State;
            public bool IsSigned;
        }

        private static CSS_Session session;
        private static List<Item> items;
        private static Dictionary<int, string> types;
        private static List<string> groups;

        /// <summary>The items of the current session: every instance of the service shares them, as
        /// they share the host's signature list.</summary>
        public static List<Item> Items
        {
            get { Open(); return items; }
        }

        private static void Open()
        {
            CSS_Session current = new CSS_ServerClass().Session;
            if (session == current) return;
            session = current;
            items = new List<Item>();
            types = new Dictionary<int, string>();
            groups = new List<string>();
        }

        public void RegisterGroup(string Group)
        {
            Open();
            if (!groups.Contains(Group)) groups.Add(Group);
        }

        public void RegisterType(int Type, string Group)
        {
            Open();
            types[Type] = Group;
        }

        /// <summary>Queues an item; an item of the same type and id is replaced.</summary>
        public void Add(int Type, string ID, string Text, string Description, TxSignState State)
        {
            Remove(Type, ID);
            Items.Add(new Item { Type = Type, ID = ID, Text = Text, Description = Description, State = State });
        }

        public void Remove(int Type, string ID)
        {
            Items.RemoveAll(i => i.Type == Type && i.ID == ID);
        }

        public bool Exist(int Type, string ID)
        {
            return Items.Any(i => i.Type == Type && i.ID == ID);
        }

        /// <summary>Reviews every unsigned item; no dialog is shown, so the review is never cancelled.</summary>
        public bool Review(bool Silent)
        {
            Sign(Items.Where(i => !i.IsSigned).ToList());
            return true;
        }

        /// <summary>Reviews one item; false when it is not queued.</summary>
        public bool ReviewItems(int Type, string ID)
        {
            List<Item> list = Items.Where(i => i.Type == Type && i.ID == ID).ToList();
            Sign(list.Where(i => !i.IsSigned).ToList());
            return list.Count > 0;
        }

        private static void Sign(List<Item> list)
        {
            foreach (Item i in list)
            {
                bool isChecked = i.State != TxSignState.NotSigned && i.State != TxSignState.SaveOnly;
                if (isChecked) i.IsSigned = true;
                new CSS_ServerClass().Session.EventFireLocal("SIGN." + i.Type,
                    i.ID + "^" + i.Type + "^" + (int)(isChecked ? TxSignState.Signed : i.State));
            }
        }
    }
}
