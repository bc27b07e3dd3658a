/*
 * Settable properties on AbstractModel with no logic of their own; all values but Id are strings,
 * the plan dates and PlanTypeId included, and nothing here checks date order or that PlanTypeName
 * matches PlanTypeId.
 */
using ZYHISModel;

namespace ZYHISModel.ZYOA.WorkPlan
{
    public class WorkPlanMsgModel : AbstractModel
    {
        public int Id { get; set; }
        public string DeptId { get; set; }
        public string DeptName { get; set; }
        public string HospitalId { get; set; }
        public string PlanBeginDate { get; set; }
        public string PlanContent { get; set; }
        public string PlanEndDate { get; set; }
        public string PlanSimpleIntroduction { get; set; }
        public string PlanTypeId { get; set; }
        public string PlanTypeName { get; set; }
        public string PlanWriter { get; set; }
        public string UserGYMSysId { get; set; }
        public string UserId { get; set; }
    }
}
