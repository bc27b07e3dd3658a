/*
 * Reads and writes rows of one table through the inherited AbstractDAL helpers: paged and counted
 * searches over a plain SELECT, loading one row by id, inserting or updating a fixed list of model
 * properties, and deleting by a list of ids. Patient and diagnosis pick-lists are handed to
 * WorkRecordLookup, with this object passed in as the query runner.
 */
using System.Collections.Generic;
using System.Data;
using ZYHISModel.ZYOA;

namespace ZYHISDAL.ZYOA.WorkRecord
{
    /// <summary>
    /// 护理质量讨论记录：ZYOA.OA.NURSING_QUALITY
    /// </summary>
    public class NursingQualityDAL : AbstractDAL, INursingQualityDAL
    {
        /// <summary>
        /// These are model property names, not column names, and Add and Update both use this
        /// array, so they always write the same set; a property added to the model is saved only
        /// once it is listed here.
        /// </summary>
        private static readonly string[] Fields = { "CheckMonth", "DiscussTime", "Presider", "QuestionDefect", "QuestionDefectAnalysis", "MakeMeasure",
            "EffectEvaluate", "JoinPerson", "JoinPersonId", "EvaluateSign", "EvaluateTime", "DeptId", "DeptName", "HospitalId" };

        private const string SelectRecord = "SELECT * FROM ZYOA.OA.NURSING_QUALITY";

        public DataSet GetQueryResult(string strSqlWhere, int PageSize, int PageIndex)
        {
            // The page is sorted newest id first.
            return PageQuery(SelectRecord, strSqlWhere, "id DESC", PageSize, PageIndex);
        }

        public int GetQueryRecordCounts(string strSqlWhere)
        {
            return Count(SelectRecord, strSqlWhere);
        }

        public NursingQualityModel GetModelById(string id)
        {
            return ToModel<NursingQualityModel>(Query(SelectRecord + " WHERE id = @p0", id));
        }

        public bool Add(NursingQualityModel model)
        {
            // Returns true only when the helper reports more than zero affected rows.
            return InsertModel("ZYOA.OA.NURSING_QUALITY", model, Fields) > 0;
        }

        public bool Update(NursingQualityModel model)
        {
            UpdateModel("ZYOA.OA.NURSING_QUALITY", model, null, Fields);
            // Returns true without looking at how many rows changed.
            return true;
        }

        public bool Del(string id)
        {
            List<object> values = new List<object>();
            // C# evaluates arguments left to right, so InIds runs before values.ToArray();
            // whatever InIds puts into values is in the array that Execute receives.
            Execute("DELETE FROM ZYOA.OA.NURSING_QUALITY WHERE id IN " + InIds(id, values), values.ToArray());
            return true;
        }

        public DataSet GetPatientByInputCode(string inputCode)
        {
            return WorkRecordLookup.Patients(this, inputCode);
        }

        public DataSet GetDiagnosisByInputCode(string inputCode)
        {
            return WorkRecordLookup.Diagnoses(this, inputCode);
        }
    }
}
