/*
 * Holds the browser state attached to a failed step: its id, captured HTML files, the URL and a
 * screenshot. Clone gives the copy its own file list and screenshot array, while the HtmlFile
 * objects inside the list are shared.
 */
using System.Collections.Generic;
using System;

namespace DorveRix.ZaldaTor.Exceptions {
	public class BrowserExceptionInfos : ICloneable {
    public long StepId;
    public IList<HtmlFile> Files {
      get { return _files; }
    }
    private IList<HtmlFile> _files = new List<HtmlFile>();
    public String Url = null;
    public Byte[] Screenshot = null;

    public BrowserExceptionInfos(long stepId) {
      StepId = stepId;
    }

    public Object Clone() {
      BrowserExceptionInfos clone = (BrowserExceptionInfos) MemberwiseClone();
      // A new list, so adding files to the copy leaves the original unchanged.
      clone._files = new List<HtmlFile>(_files);
      if (Screenshot != null) {
        Byte[] cloneScreenshot = new Byte[Screenshot.Length];
        Array.Copy(Screenshot, cloneScreenshot, Screenshot.Length);
        clone.Screenshot = cloneScreenshot;
      }
      return clone;
    }

    public class HtmlFile {
      public string Url;
      public string Content;

      public HtmlFile(string url, string content) {
        Url = url;
        Content = content;
      }
    }
	}
}
