/*
 * Drives the document feature through the site and checks the XML replies and the stored rows with
 * direct SQL: Upload stores an attachment under a guid, Send posts a document to parallel lists of
 * recipient names and ids and returns its id, and each test covers listing, signing, opinions,
 * refusal, updating or deleting. The tests pass 1 as the third argument when acting as the sender
 * and 2 or 3 when acting as those recipients.
 */
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using Xunit;

namespace ZYOA.Tests
{
    public class DocumentTests
    {
        /// <summary>
        /// Splits alternating names and values, e.g. ID|5|Title|x gives ID, 5, Title, x; a doubled
        /// pipe gives an empty value, and a value containing a pipe would shift every later pair.
        /// </summary>
        private static string[] Fields(string pipes) { return pipes.Split('|'); }

        /// <summary>
        /// The guid ties the upload to the document whose Send passes the same guid; the tests
        /// expect the reply 1.
        /// </summary>
        private static string Upload(string guid, string fileName, string text)
        {
            MultipartFormDataContent form = new MultipartFormDataContent();
            form.Add(new StringContent(text), "Filedata", fileName);
            return Site.Post("SendFiles", "Upload&guid=" + guid, "1", form);
        }

        /// <summary>
        /// The new id is the highest id with this title, so each test uses its own title, and the
        /// title goes straight into the SQL text, so it must hold no quote.
        /// </summary>
        private static string Send(string title, string names, string sysIds, string guid = "none", string isMsg = "0", string isShortMsg = "0")
        {
            Assert.Equal("success", Site.Call("SendFiles", "AddSendFiles", "1", Fields("guid|" + guid + "|FileTitle|" + title + "|FileContent|正文|IsMsg|" + isMsg
                + "|IsShortMsg|" + isShortMsg + "|AcceptPersonName|" + names + "|UserGYMSysId|" + sysIds)).Text("result"));
            return Site.Scalar("SELECT MAX(id) FROM oa.send_files_msg WHERE send_file_title = '" + title + "'").ToString();
        }

        [Fact]
        public void ASentDocumentKeepsItsUploadQueuesSmsAndInSiteMessages()
        {
            Site.Call("PhoneMessage", "SavePhoneUsers", "1", Fields("ID|-1|UserName|李四|UserPhonenum|13600000002|InvalidFlag|0|OrderNo|90|UserClass|0"));
            Assert.Equal("1", Upload("guid-doc-1", "minutes.txt", "附件内容"));
            // With both flags at 1 the tests expect an SMS row and one in-site message per
            // recipient.
            string id = Send("公文带附件", "李四,王五", "2,3", "guid-doc-1", "1", "1");
            string file = Site.Scalar("SELECT file_name FROM oa.send_files_annex_files WHERE send_file_msg_id = '" + id + "'").ToString();
            // The stored file sits in the site folder two levels above the test binaries, under
            // the name recorded for the attachment.
            Assert.Equal("附件内容", File.ReadAllText(Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "..", "..", "site", file)));
            Assert.Equal(1L, Site.Scalar("SELECT COUNT(*) FROM oa.phone_message WHERE send_phonenum = '13600000002' AND send_flag = 0 AND message_content LIKE '%《公文带附件》%'"));
            // Recipient ids 2 and 3 are expected as user_sys_id 1002 and 1003, in insert order.
            Assert.Equal("1002,1003", Site.Scalar("SELECT string_agg(user_sys_id, ',' ORDER BY id) FROM oa.message_record WHERE message_title = '公文带附件'"));
            var model = Site.Call("SendFiles", "GetModel", "1", "ID", id);
            Assert.Equal("公文带附件|李四,王五|2,3|" + file, model.Text("SendFileTitle") + "|" + model.Text("AcceptPersonNames") + "|" + model.Text("PersonUserSysIDS") + "|" + model.Text("FileName"));
            Assert.Equal(file, Site.Call("SendFiles", "GetAnnexFilesModel", "1", "ID", id).Element("UploadFileNames").Element("row").Element("file_name").Value);
        }

        [Fact]
        public void TheSendersListFiltersByDateTitleAndShowsRecipients()
        {
            string id = Send("列表公文", "李四,王五", "2,3");
            // An evening send time on the filtered day shows that an end bound equal to the begin
            // bound still covers the whole day.
            Site.Rows("UPDATE oa.send_files_msg SET send_date = '2026-03-04 18:30:00' WHERE id = " + id);
            var list = Site.Call("SendFiles", "getList", "1", Fields("SendTimeBegin|2026-03-04|SendTimeEnd|2026-03-04|SendTitle|列表|PageSize|10|PageIndex|1"));
            Assert.Equal("1", list.Text("rowCount"));
            var row = list.Element("SendFilesList").Element("row");
            Assert.Equal(id + "|列表公文|张三|李四,王五", row.Element("ID").Value + "|" + row.Element("SEND_FILE_TITLE").Value + "|" + row.Element("SEND_PERSON").Value + "|" + row.Element("ACCEPT_PERSON").Value);
            // The same document asked for by user 2 counts 0, so this list holds only the caller's
            // own sends.
            Assert.Equal("0", Site.Call("SendFiles", "getList", "2", Fields("SendTimeBegin||SendTimeEnd||SendTitle|列表公文|PageSize|10|PageIndex|1")).Text("rowCount"));
        }

        [Fact]
        public void OpeningADocumentSignsItForThatRecipientOnly()
        {
            string id = Send("签收公文", "李四,王五", "2,3");
            // The sender sees no before any recipient has opened the document and have after one
            // has.
            Assert.Equal("no", Site.Call("SendFiles", "acceptPerson", "1", "ID", id).Text("count"));
            // The status filter takes the text 未签收 (not signed) here and 已签收 (signed) once the
            // document has been opened.
            Assert.Contains("签收公文", Site.Call("AcceptFiles", "getList", "2", Fields("SendTimeBegin||SendTimeEnd||SendTitle|签收|AcceptStatus|未签收|PageSize|10|PageIndex|1")).ToString());
            // Opening the document as recipient 2 signs it for 2 only, as the 1|0 status pair in
            // insert order shows next.
            Assert.Equal("签收公文", Site.Call("AcceptFiles", "GetModel", "2", "ID", id).Text("SendFileTitle"));
            Assert.Equal("1|0", Site.Scalar("SELECT string_agg(accept_status, '|' ORDER BY id) FROM oa.send_file_accept_person WHERE send_file_msg_id = " + id));
            Assert.Equal("have", Site.Call("SendFiles", "acceptPerson", "1", "ID", id).Text("count"));
            Assert.Contains("签收公文", Site.Call("AcceptFiles", "getList", "2", Fields("SendTimeBegin||SendTimeEnd||SendTitle|签收|AcceptStatus|已签收|PageSize|10|PageIndex|1")).ToString());
            Assert.DoesNotContain("签收公文", Site.Call("AcceptFiles", "GetList5", "2", "AcceptStatus", "0").ToString());
        }

        [Fact]
        public void ARecipientsOpinionReachesTheOthers()
        {
            string id = Send("意见公文", "李四,王五", "2,3");
            Assert.Equal("success", Site.Call("AcceptFiles", "Save", "2", "ID", id, "AcceptPersonOpinion", "已阅同意").Text("result"));
            var other = Site.Call("AcceptFiles", "GetModel", "3", "ID", id);
            // Other recipients see each opinion as name, full-width colon, text, while the
            // sender's view ends each opinion with a newline.
            Assert.Equal("李四：已阅同意", other.Text("Opinions"));
            Assert.Equal("李四：已阅同意\n", Site.Call("SendFiles", "GetModel", "1", "ID", id).Text("Opinions"));
            // Sent with the default guid none, this document has no attachments.
            Assert.Equal(0, Site.Call("AcceptFiles", "GetAnnexFilesModel", "3", "ID", id).Element("UploadFileNames").Elements().Count());
        }

        [Fact]
        public void SomeoneNotOnTheDocumentIsTurnedAway()
        {
            string id = Send("非接收人公文", "李四", "2");
            // Posted by hand so the error status and the message 您不是接收人 (you are not a recipient)
            // can be read; the document went to recipient 2 only.
            HttpResponseMessage response = new HttpClient().PostAsync(Site.Url("AcceptFiles", "GetModel", "3"), new StringContent("<root><ID>" + id + "</ID></root>")).Result;
            Assert.Equal(HttpStatusCode.InternalServerError, response.StatusCode);
            Assert.Contains("您不是接收人", response.Content.ReadAsStringAsync().Result);
        }

        [Fact]
        public void UpdatingReplacesTheRecipientsAndAttachmentsAreDeletedOneByOne()
        {
            Assert.Equal("1", Upload("guid-doc-2", "a.txt", "x"));
            string id = Send("待改公文", "李四", "2", "guid-doc-2");
            // Update replaces recipient 2 with 3 rather than adding to the list.
            Assert.Equal("success", Site.Call("SendFiles", "Update", "1", Fields("ID|" + id + "|FileTitle|已改公文|FileContent|新|IsMsg|0|IsShortMsg|0|AcceptPersonName|王五|UserGYMSysId|3")).Text("result"));
            string saved = "SELECT m.send_file_title || '|' || string_agg(p.user_sys_id, ',') FROM oa.send_files_msg m JOIN oa.send_file_accept_person p ON p.send_file_msg_id = m.id WHERE m.id = " + id + " GROUP BY m.send_file_title";
            Assert.Equal("已改公文|3", Site.Scalar(saved));
            // An empty UserGYMSysId changes the title yet leaves the recipients as they were.
            Site.Call("SendFiles", "Update", "1", Fields("ID|" + id + "|FileTitle|再改公文|FileContent|新|IsMsg|0|IsShortMsg|0|AcceptPersonName|王五|UserGYMSysId|"));
            Assert.Equal("再改公文|3", Site.Scalar(saved));
            string annex = Site.Scalar("SELECT id FROM oa.send_files_annex_files WHERE send_file_msg_id = '" + id + "'").ToString();
            // DelFJ deletes by the attachment row's id, not the document's, and answers ok in re.
            Assert.Equal("ok", Site.Call("SendFiles", "DelFJ", "1", "ID", annex).Text("re"));
            Assert.Equal(0L, Site.Scalar("SELECT COUNT(*) FROM oa.send_files_annex_files WHERE id = " + annex));
        }

        [Fact]
        public void TwoDocumentsAreDeletedWithTheirRecipientsAndAttachments()
        {
            Assert.Equal("1", Upload("guid-doc-3", "b.txt", "y"));
            string first = Send("删除公文一", "李四", "2", "guid-doc-3");
            string second = Send("删除公文二", "王五", "3");
            // Delete takes a comma-separated id list and removes each document with its recipient
            // and attachment rows.
            Assert.Equal("success", Site.Call("SendFiles", "Delete", "1", "ID", first + "," + second).Text("result"));
            Assert.Equal(0L, Site.Scalar("SELECT COUNT(*) FROM oa.send_files_msg WHERE id IN (" + first + "," + second + ")"));
            Assert.Equal(0L, Site.Scalar("SELECT COUNT(*) FROM oa.send_file_accept_person WHERE send_file_msg_id IN (" + first + "," + second + ")"));
            Assert.Equal(0L, Site.Scalar("SELECT COUNT(*) FROM oa.send_files_annex_files WHERE send_file_msg_id IN ('" + first + "','" + second + "')"));
        }
    }
}
