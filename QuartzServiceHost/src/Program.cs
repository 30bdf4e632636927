/*
 * Configures log4net from a file in the application's base directory and watches it for changes,
 * then hands control to Topshelf's HostFactory.Run to build a Windows service around
 * ServiceRunner. The configuration callback initializes the main database and registers the
 * service's name, description, delayed automatic start and pause/continue support.
 */
using Database;
using log4net.Config;
using QuartzSchedulerServer;
using System;
using System.IO;
using Topshelf;
using Utility;

namespace QuartzServiceHost
{

    internal class ServiceBootstrap
    {
        static void Main(string[] args)
        {         
            //设置log4net配置
            XmlConfigurator.ConfigureAndWatch(new FileInfo(AppDomain.CurrentDomain.BaseDirectory + "log4net.config"));

            HostFactory.Run(o =>
            {
                o.Service<ServiceRunner>();

                String serviceName = "MessageIntegratedManagement";
                // Runs inside the configuration callback, so the database is initialized every
                // time Topshelf builds the host, whatever command it was given.
                SqlDB.InitMainDB("MessageIntegratedManagement");

                Console.WriteLine("开始安装服务：" + serviceName);
                Log.Error("安装服务", "开始安装服务：" + serviceName);
                o.SetDescription("帝点管理平台服务、支持服务自动启动、可暂停和开启服务已经自动进程守护等功能");                        //服务的描述
                o.SetDisplayName("MessageIntegratedManagement");                                        //服务显示的名称
                o.SetServiceName(serviceName);                                                         //注册的服务名
                o.StartAutomaticallyDelayed();                                                         //自动启动服务
                o.EnablePauseAndContinue();                                                            //启动暂停按钮


            });
        }
    }
}
