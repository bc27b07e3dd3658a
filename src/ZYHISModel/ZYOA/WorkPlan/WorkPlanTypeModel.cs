/*
 * Plain settable properties with no logic; Id is an int, TypeFlag a string.
 */
namespace ZYHISModel.ZYOA.WorkPlan
{
    public class WorkPlanTypeModel
    {
        public string HospitalId { get; set; }
        public int Id { get; set; }
        public string PlanSummaryName { get; set; }
        public string TypeFlag { get; set; }
    }
}
