/*
 * Routes requests that carry para to a handler found by reflection: the AbstractBound subtype in
 * this assembly named B plus the bound query value is constructed with this page, and nothing else
 * is called on it. Without para the page loads normally.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using ZYHISBLLComm;

namespace IXLETIX.Site
{
    /// <summary>
    /// 起始页Default.aspx：带para的请求交给bound指定的Bound（如bound=WorkPlan即BWorkPlan）处理
    /// </summary>
    public class DefaultPage : ZYHISBLLOA.SubPageSetting.AbstractNormalSubWeb2
    {
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (Request.Params["para"] == null) return;
            Type bound = typeof(DefaultPage).Assembly.GetTypes().FirstOrDefault(
                t => t.Name == "B" + Request.QueryString["bound"] && typeof(AbstractBound).IsAssignableFrom(t));
            if (bound == null)
            {
                Response.StatusCode = 404;
            }
            else
            {
                try
                {
                    Activator.CreateInstance(bound, this);
                }
                catch (TargetInvocationException ex)
                {
                    // Rethrows the handler constructor's own exception with its original stack
                    // trace instead of the reflection wrapper.
                    ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
                }
            }
            // Ends the response on the 404 path too, so no page markup follows.
            Response.End();
        }
    }
}
