/*
 * Covers the PhoneMessage handler: contacts, groups, group membership and queued text messages,
 * all called as user 1 and checked through the "re" value, which is "ok" on success. The helpers
 * save a new row with ID -1 and read its key back from the database, and the tests then use these
 * keys to edit, link, list and delete. The tests also check that deleting a contact or a group
 * removes its membership rows, and that an id list that is not numeric is refused with an error
 * text instead of "ok".
 */
using Xunit;

namespace ZYOA.Tests
{
    public class PhoneMessageTests
    {
        /// <summary>
        /// Splits a pipe-joined name|value list into alternating arguments, and an empty value
        /// stays as an empty string: "inputstr||UserClass" yields "inputstr", "", "UserClass".
        /// </summary>
        private static string[] Fields(string pipes) { return pipes.Split('|'); }

        /// <summary>
        /// ID -1 asks for a new contact. The new key is taken as the largest user_id with that
        /// name, so if a name is reused the latest row is returned.
        /// </summary>
        private static string AddContact(string name, string phone, string orderNo, string userClass)
        {
            Assert.Equal("ok", Site.Call("PhoneMessage", "SavePhoneUsers", "1", Fields("ID|-1|UserName|" + name + "|UserPhonenum|" + phone
                + "|InvalidFlag|0|OrderNo|" + orderNo + "|UserClass|" + userClass)).Text("re"));
            return Site.Scalar("SELECT MAX(user_id) FROM oa.phone_user WHERE user_name = '" + name + "'").ToString();
        }

        /// <summary>
        /// As with contacts, ID -1 creates a group, and its key is read back as the largest id for
        /// that name.
        /// </summary>
        private static string AddGroup(string name)
        {
            Assert.Equal("ok", Site.Call("PhoneMessage", "SavePhoneGroup", "1", "ID", "-1", "GroupName", name, "FlagInvalid", "0").Text("re"));
            return Site.Scalar("SELECT MAX(id) FROM oa.phone_group WHERE group_name = '" + name + "'").ToString();
        }

        [Fact]
        public void ContactsAreAddedEditedSearchedAndNumbered()
        {
            string id = AddContact("联系人甲", "13700000001", "40", "1");
            // Saving again with the real id edits the row in place, changing the phone to ...09
            // and the order number to 41, instead of inserting a second row.
            Assert.Equal("ok", Site.Call("PhoneMessage", "SavePhoneUsers", "1", Fields("ID|" + id + "|UserName|联系人甲|UserPhonenum|13700000009|InvalidFlag|0|OrderNo|41|UserClass|1")).Text("re"));
            // PhoneGroupId -1 means no group filter, so searching by the new phone number finds
            // exactly the one edited contact, and rowCount is 1.
            var found = Site.Call("PhoneMessage", "SearchPhoneUsers", "1", Fields("PageIndex|1|PageSize|10|inputstr|13700000009|UserClass|1|PhoneGroupId|-1"));
            Assert.Equal("ok|1", found.Text("re") + "|" + found.Text("rowCount"));
            Assert.Contains("<td>41</td><td>联系人甲</td><td>13700000009</td><td>是</td>", found.Text("htmlCode"));
            // GetOrderNo proposes the next order number as the current maximum plus one, so a
            // maximum of 47 gives "48".
            int highest = (int)Site.Scalar("SELECT MAX(order_no) FROM oa.phone_user");
            Assert.Equal((highest + 1).ToString(), Site.Call("PhoneMessage", "GetOrderNo", "1").Text("OrderNo"));
        }

        [Fact]
        public void GroupMembersAreListedCheckedAndReturnedRaw()
        {
            string member = AddContact("组员乙", "13700000002", "42", "0");
            string other = AddContact("非组员丙", "13700000003", "43", "0");
            string group = AddGroup("群组甲");
            Assert.Equal("ok", Site.Call("PhoneMessage", "SavePhoneGroupUser", "1", "PhoneGroupId", group, "userids", member).Text("re"));
            // With a group id the search lists only that group's members, and the empty inputstr
            // adds no text filter.
            string inGroup = Site.Call("PhoneMessage", "SearchPhoneUsers", "1", Fields("PageIndex|1|PageSize|10|inputstr||UserClass|-1|PhoneGroupId|" + group)).Text("htmlCode");
            Assert.Contains("组员乙", inGroup);
            Assert.DoesNotContain("非组员丙", inGroup);
            // PhoneGroupId -1 lists every contact, and PhoneGroupId1 names the group whose members
            // are rendered with checked='true'; other contacts get a bare checkbox.
            string all = Site.Call("PhoneMessage", "GetPhoneUsers", "1", "PhoneGroupId", "-1", "UserName", "", "PhoneGroupId1", group).Text("PhoneUsers");
            Assert.Contains("<tr userid='" + member + "'><td align='center'><input type='checkbox' checked='true'/>", all);
            Assert.Contains("<tr userid='" + other + "'><td align='center'><input type='checkbox' />", all);
            // GetPhoneUsers1 filters by group and name and renders unchecked rows that include the
            // order number. The comparison is exact, so the markup must match character for
            // character.
            Assert.Equal("<tr userid='" + member + "'><td align='center'><input type='checkbox' /></td><td align='center'>42</td><td>组员乙</td><td>13700000002</td></tr>",
                Site.Call("PhoneMessage", "GetPhoneUsers1", "1", "PhoneGroupId", group, "UserName", "组员乙").Text("PhoneUsers"));
            // GetUsers returns raw rows whose child elements are named after the table's columns,
            // such as user_phonenum.
            Assert.Equal("13700000003", Site.Call("PhoneMessage", "GetUsers", "1", "id", other).Element("PhoneUsers").Element("row").Element("user_phonenum").Value);
        }

        [Fact]
        public void GroupsAreEditedListedAndDeletedWithTheirMemberships()
        {
            string member = AddContact("组员丁", "13700000004", "44", "0");
            string group = AddGroup("群组乙");
            Assert.Equal("ok", Site.Call("PhoneMessage", "SavePhoneGroup", "1", "ID", group, "GroupName", "群组乙改", "FlagInvalid", "0").Text("re"));
            Assert.Equal("群组乙改", Site.Call("PhoneMessage", "GetPhoneGroup", "1", "id", group).Text("GroupName"));
            Assert.Contains("<td >群组乙改</td>", Site.Call("PhoneMessage", "SearchPhoneGroups", "1", "inputstr", "乙改").Text("htmlCode"));
            Assert.Contains("<option value='" + group + "'>群组乙改</option>", Site.Call("PhoneMessage", "GetPhoneGroupDDL", "1").Text("htmlCode"));
            Assert.Equal("ok", Site.Call("PhoneMessage", "SavePhoneGroupUser", "1", "PhoneGroupId", group, "userids", member).Text("re"));
            // Deleting a group must also delete its phone_group_user rows, as the next two checks
            // confirm.
            Assert.Equal("ok", Site.Call("PhoneMessage", "DelPhoneGroups", "1", "ids", group).Text("re"));
            Assert.Equal(0L, Site.Scalar("SELECT COUNT(*) FROM oa.phone_group WHERE id = " + group));
            Assert.Equal(0L, Site.Scalar("SELECT COUNT(*) FROM oa.phone_group_user WHERE phone_group_id = " + group));
        }

        [Fact]
        public void DeletingContactsRemovesTheirMemberships()
        {
            string contact = AddContact("待删戊", "13700000005", "45", "0");
            string group = AddGroup("群组丙");
            Site.Call("PhoneMessage", "SavePhoneGroupUser", "1", "PhoneGroupId", group, "userids", contact);
            // Deleting a contact must also remove it from every group it belonged to.
            Assert.Equal("ok", Site.Call("PhoneMessage", "DelPhoneUsers", "1", "ids", contact).Text("re"));
            Assert.Equal(0L, Site.Scalar("SELECT COUNT(*) FROM oa.phone_user WHERE user_id = " + contact));
            Assert.Equal(0L, Site.Scalar("SELECT COUNT(*) FROM oa.phone_group_user WHERE user_id = " + contact));
        }

        [Fact]
        public void MessagesAreQueuedPerNumberSearchedAndDeleted()
        {
            // Two contacts share number ...06, while number ...07 belongs to no contact.
            AddContact("收信己", "13700000006", "46", "0");
            AddContact("收信庚", "13700000006", "47", "0");
            Assert.Equal("ok", Site.Call("PhoneMessage", "SavePhoneMessages", "1", "MessageContent", "周五开会", "PhoneNumbers", "13700000006,13700000007").Text("re"));
            // Messages are queued one per number, not per contact: two numbers give two unsent
            // rows (send_flag 0), even though one number has two contacts and the other has none.
            Assert.Equal(2L, Site.Scalar("SELECT COUNT(*) FROM oa.phone_message WHERE message_content = '周五开会' AND send_flag = 0"));
            var found = Site.Call("PhoneMessage", "SearchPhoneMessages", "1", Fields("PageIndex|1|PageSize|10|dtm1|2026-01-01|dtm2|2099-01-01|inputstr|周五开会"));
            Assert.Equal("2", found.Text("rowCount"));
            // For the shared number, the test expects the first of the two contacts' names in the
            // row.
            Assert.Contains("<td>收信己</td><td>13700000006</td><td>周五开会</td>", found.Text("htmlCode"));
            // The message ids are joined with commas, the form DelPhoneMessages takes for a bulk
            // delete.
            string ids = Site.Scalar("SELECT string_agg(message_id::text, ',') FROM oa.phone_message WHERE message_content = '周五开会'").ToString();
            Assert.Equal("ok", Site.Call("PhoneMessage", "DelPhoneMessages", "1", "ids", ids).Text("re"));
            Assert.Equal(0L, Site.Scalar("SELECT COUNT(*) FROM oa.phone_message WHERE message_content = '周五开会'"));
        }

        [Fact]
        public void ANonNumericIdListIsRefused()
        {
            // A value containing anything but digits, such as "1;DROP" or "a", is answered with
            // the error text in "re" for both an id list and a single id.
            Assert.Equal("参数错误！", Site.Call("PhoneMessage", "DelPhoneUsers", "1", "ids", "1;DROP").Text("re"));
            Assert.Equal("参数错误！", Site.Call("PhoneMessage", "GetUsers", "1", "id", "a").Text("re"));
        }
    }
}
