/*
 * Stores critical patient rescue records in ZYOA.OA.GRAVE_SICKMAN_RESCUE_RECORD. Paged search and
 * count share a plain SELECT, and single records are read by id. Add and Update write one shared
 * field list, so a new column needs adding there only once. Patient and diagnosis lookups come
 * from WorkRecordLookup, and GetPatientInfoById fills in patient details by inpatient number.
 */
using System;
using System.Collections.Generic;
using System.Data;
using ZYHISModel.ZYOA;

namespace ZYHISDAL.ZYOA.WorkRecord
{
    /// <summary>
    /// 危重病人抢救记录：ZYOA.OA.GRAVE_SICKMAN_RESCUE_RECORD
    /// </summary>
    public class GraveSickmanRescueRecordDAL : AbstractDAL, IGraveSickmanRescueRecordDAL
    {
        /// <summary>
        /// Both Add and Update use this list. Unlike the other record DALs here, every update
        /// therefore also rewrites DeptId, DeptName, HospitalId and WriteDate.
        /// </summary>
        private static readonly string[] Fields = { "PatientName", "Gender", "Age", "BedNo", "PatInHosid", "Diagnosis", "DiagnosisCode", "MainRescue",
            "Outcome", "RescueDays", "SimpleSickSitation", "JoinRescuePerson", "JoinPersonId", "WriteDate", "DeptId", "DeptName", "HospitalId" };

        private const string SelectRecord = "SELECT * FROM ZYOA.OA.GRAVE_SICKMAN_RESCUE_RECORD";

        public DataSet GetQueryResult(string strSqlWhere, int PageSize, int PageIndex)
        {
            // Records are ordered by id descending.
            return PageQuery(SelectRecord, strSqlWhere, "id DESC", PageSize, PageIndex);
        }

        public int GetQueryRecordCounts(string strSqlWhere)
        {
            return Count(SelectRecord, strSqlWhere);
        }

        public GraveSickmanRescueRecordModel GetModelById(string id)
        {
            return ToModel<GraveSickmanRescueRecordModel>(Query(SelectRecord + " WHERE id = @p0", id));
        }

        /// <summary>
        /// 填写日期为添加的时间
        /// </summary>
        public bool Add(GraveSickmanRescueRecordModel model)
        {
            // WriteDate is replaced with the local time as yyyy-MM-dd HH:mm:ss text on a 24-hour
            // clock. This also changes the caller's model object.
            model.WriteDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            return InsertModel("ZYOA.OA.GRAVE_SICKMAN_RESCUE_RECORD", model, Fields) > 0;
        }

        public bool Update(GraveSickmanRescueRecordModel model)
        {
            // Because Fields includes WriteDate, the stored date becomes whatever the model
            // carries. Start from the model GetModelById returns to keep the original date.
            UpdateModel("ZYOA.OA.GRAVE_SICKMAN_RESCUE_RECORD", model, null, Fields);
            return true;
        }

        public bool Del(string id)
        {
            List<object> values = new List<object>();
            // InIds turns id into the IN list and fills values with its parameters.
            Execute("DELETE FROM ZYOA.OA.GRAVE_SICKMAN_RESCUE_RECORD WHERE id IN " + InIds(id, values), values.ToArray());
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

        /// <summary>
        /// 在院病人：住院号、姓名、性别、年龄、床号
        /// </summary>
        public DataSet GetPatientInfoById(string strInPatId)
        {
            // zyh is matched exactly as a bound parameter, and an unknown number returns no rows.
            return Query("SELECT zyh, patient_name, sex, age, bed_no FROM ZYOA.OA.PATIENT WHERE zyh = @p0", strInPatId);
        }
    }
}
