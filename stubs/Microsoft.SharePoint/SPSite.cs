// Stand-in for SharePoint Server 2019, a host program that is not here: a plain in-memory site collection, with nothing for Dispose to release.
using System;
using System.Linq;
using Microsoft.SharePoint.Administration;

namespace Microsoft.SharePoint
{
    public class SPSite : IDisposable
    {
        public SPSite(Guid id)
        {
            var site = SPWebService.ContentService.WebApplications.SelectMany(a => a.Sites).First(s => s.ID == id);
            ID = id;
            Url = site.Url;
            RootWeb = site.RootWeb;
            WebApplication = site.WebApplication;
        }

        internal SPSite(SPWebApplication webApplication, string url, SPWeb rootWeb)
        {
            ID = Guid.NewGuid();
            Url = new Uri(webApplication.GetResponseUri(SPUrlZone.Default), url).AbsoluteUri;
            RootWeb = rootWeb;
            WebApplication = webApplication;
        }

        public Guid ID { get; }
        public string Url { get; }
        public SPWeb RootWeb { get; }
        public SPWebApplication WebApplication { get; }

        /// <summary>
        /// Always the same root web, unlike SharePoint, which opens a new SPWeb each call.
        /// </summary>
        public SPWeb OpenWeb()
        {
            return RootWeb;
        }

        public void Dispose()
        {
        }
    }
}
