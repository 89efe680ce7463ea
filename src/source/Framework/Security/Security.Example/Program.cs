/*
 * Sample console program: it sets the current thread principal to the name given on the command
 * line and resolves the report service from the framework container. It then prints what each of
 * the service's three methods returns, writing "(nothing)" when a call yields null.
 */
using System;
using System.Security.Principal;
using System.Threading;
using Welvarix.FrameBase.Core;

namespace Welvarix.FrameBase.Security.Example
{
    /// <summary>
    /// 示例程序：以给定的行为者调用受保护的示例服务
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// 入口：唯一参数为行为者名称
        /// </summary>
        /// <param name="args">命令行参数</param>
        /// <returns></returns>
        public static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.WriteLine("usage: mono Welvarix.FrameBase.Security.Example.exe <executer name>");
                return 1;
            }

            //	当前行为者
            Thread.CurrentPrincipal = new GenericPrincipal(new GenericIdentity(args[0]), new string[0]);

            //	由应用程序的容器取得示例服务
            IReportService service = (IReportService)WelvarixContextManager.GetContext().Container.Resolve(typeof(IReportService));

            // The calls go to the component resolved from the container, so a method whose own
            // code returns a string can still give null here; the ?? keeps each line printable.
            Console.WriteLine("ReadReport    -> " + (service.ReadReport() ?? "(nothing)"));
            Console.WriteLine("DeleteReport  -> " + (service.DeleteReport() ?? "(nothing)"));
            Console.WriteLine("ApproveReport -> " + (service.ApproveReport() ?? "(nothing)"));
            return 0;
        }//	Main End
    }//	Program End
}
