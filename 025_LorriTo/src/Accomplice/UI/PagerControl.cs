/*
 * A WinForms pager that steps through an IDocument by section and by page, showing each page image
 * in a viewer control and checkbox passed in by the caller. LoadDocument must run first: it stores
 * the document, viewer and checkbox, subscribes to the checkbox, and shows the first page of the
 * first section. The four arrow click handlers share _currentsection, _currentpage, _section and
 * _page; each one shows the loading label before its awaits and hides it again in finally. Reset
 * detaches the checkbox handler and clears the document, viewer and checkbox references along with
 * both indices.
 */
using LorriTo.Accomplice.Organizations.FileCabinets.Documents;
using System;
using System.Windows.Forms;

namespace LorriTo.Accomplice.UI
{
  public partial class PagerControl : UserControl
  {
    private JHInc.DevNet.Utils.UI.Viewers.SharpViewer _viewercontrol = null;
    private CheckBox _annotationcontrol = null;

    private IDocument _document = null;
    private ISection _section = null;
    private IPage _page = null;

    /// <summary>
    /// Both indices are zero-based and shown one-based, so section index 0 in a 3-section document
    /// reads "1 of 3".
    /// </summary>
    private int _currentsection = 0;
    private int _currentpage = 0;
    /// <summary>
    /// Shared format for both text boxes: position first, total second.
    /// </summary>
    private string _tbf = "{0} of {1}";

    public PagerControl()
    {
      InitializeComponent();
    }

    /// <summary>
    /// The handler is removed before the reference is nulled, so the old checkbox can no longer
    /// trigger a re-render. _section and _page keep their previous values.
    /// </summary>
    public void Reset()
    {
      if (_annotationcontrol != null)
      {
        _annotationcontrol.CheckedChanged -= _annotationcontrol_CheckedChanged;
      }

      this._document = null;
      this._viewercontrol = null;
      this._annotationcontrol = null;

      this._currentsection = 0;
      this._currentpage = 0;

      SetDoneLoading();
    }

    /// <summary>
    /// The viewer is blanked first so a stale page is not shown while the next one loads.
    /// BringToFront lifts the label above the other child controls in the z-order.
    /// </summary>
    public void SetPageLoading()
    {
      if(_viewercontrol != null)
      {
        _viewercontrol.ViewImage = null;
      }

      lblLoading.Visible = true;
      lblLoading.BringToFront();
    }

    private void SetDoneLoading()
    {
      lblLoading.Visible = false;
    }

    /// <summary>
    /// Because this method is async void, callers cannot await it, and the "Invalid document"
    /// exception is raised on the UI synchronization context instead of being returned to the
    /// caller.
    /// </summary>
    public async void LoadDocument(IDocument document, JHInc.DevNet.Utils.UI.Viewers.SharpViewer viewercontrol, CheckBox annotationcontrol)
    {
      SetPageLoading();
      // Unsubscribing from the previous checkbox first means a repeated load neither leaves a
      // handler on the old checkbox nor double-subscribes the same one.
      if (_annotationcontrol != null)
      {
        _annotationcontrol.CheckedChanged -= _annotationcontrol_CheckedChanged;
      }

      this._document = document;
      this._viewercontrol = viewercontrol;
      this._annotationcontrol = annotationcontrol;
      this._annotationcontrol.CheckedChanged += _annotationcontrol_CheckedChanged;

      this._currentsection = 0;
      this._currentpage = 0;

      if (_document != null && _document.Sections.Count > 0)
      {
        try
        {
          // Both counters are written before LoadSelfAsync runs, so the page total shown is
          // whatever TotalPages reports before the section is loaded.
          this.tbSection.Text = string.Format(_tbf, (_currentsection + 1).ToString(), _document.Sections.Count.ToString());

          this._section = _document.Sections[0];
          if (_section != null)
          {
            this.tbPage.Text = string.Format(_tbf, (_currentpage + 1).ToString(), _section.Pages.TotalPages.ToString());
          }

          if (!_section.IsLoaded)
          {
            await _section.LoadSelfAsync();
          }

          if (_section.Pages.TotalPages > 0)
          {
            this._page = await _section.Pages.GetFirstPageAsync();

            if (_page != null)
            {
              _viewercontrol.ViewImage = await _page.GetPageAsImageAsync(_annotationcontrol.Checked);
            }
          }
        }
        catch (Exception ex)
        {
          // Errors are shown in a message box and swallowed, so SetDoneLoading at the end still
          // runs.
          MessageBox.Show(ex.Message);
        }
      }
      else
      {
        SetDoneLoading();
        throw new Exception("Invalid document loaded into view pager");
      }

      SetDoneLoading();
    }

    /// <summary>
    /// Re-renders the current page with or without annotations whenever the checkbox changes. It
    /// does nothing until a page has been loaded.
    /// </summary>
    private async void _annotationcontrol_CheckedChanged(object sender, EventArgs e)
    {
      if (_page != null)
      {
        _viewercontrol.ViewImage = await _page.GetPageAsImageAsync(_annotationcontrol.Checked);
      }
    }

    /// <summary>
    /// Moves to the first page of the previous section. When already at section 0, the else branch
    /// redraws the current page, because SetPageLoading has just blanked the viewer.
    /// </summary>
    private async void lblPrevSection_Click(object sender, EventArgs e)
    {
      SetPageLoading();
      try
      {
        if (_currentsection > 0 && _document != null && _document.Sections.Count > 0)
        {
          try
          {
            // The index and section text change before loading. _page is replaced only if the new
            // section yields a non-null first page.
            this._currentsection--;
            this._currentpage = 0;

            this.tbSection.Text = string.Format(_tbf, (_currentsection + 1).ToString(), _document.Sections.Count.ToString());

            this._section = _document.Sections[_currentsection];
            if (_section != null)
            {
              this.tbPage.Text = string.Format(_tbf, (_currentpage + 1).ToString(), _section.Pages.TotalPages.ToString());
            }

            if (!_section.IsLoaded)
            {
              await _section.LoadSelfAsync();
            }

            if (_section.Pages.TotalPages > 0)
            {
              var newpage = await _section.Pages.GetFirstPageAsync();

              if (newpage != null)
              {
                this._page = newpage;
                _viewercontrol.ViewImage = await newpage.GetPageAsImageAsync(_annotationcontrol.Checked);
              }
            }
          }
          catch (Exception ex)
          {
            MessageBox.Show(ex.Message);
          }
        }
        else if (_viewercontrol != null && _page != null)
        {
          _viewercontrol.ViewImage = await _page.GetPageAsImageAsync(_annotationcontrol.Checked);
        }
      }
      catch (Exception ex)
      {
        MessageBox.Show(ex.Message);
      }
      finally
      {
        SetDoneLoading();
      }
    }
    private async void lblNextSection_Click(object sender, EventArgs e)
    {
      SetPageLoading();
      try
      {
        // With 3 sections, index 2 fails 2 < 2, so the handler only redraws the current page.
        if (_document != null && _currentsection < _document.Sections.Count - 1 && _document.Sections.Count > 0)
        {
          try
          {
            this._currentsection++;
            this._currentpage = 0;

            this.tbSection.Text = string.Format(_tbf, (_currentsection + 1).ToString(), _document.Sections.Count.ToString());

            this._section = _document.Sections[_currentsection];
            if (_section != null)
            {
              this.tbPage.Text = string.Format(_tbf, (_currentpage + 1).ToString(), _section.Pages.TotalPages.ToString());
            }

            if (!_section.IsLoaded)
            {
              await _section.LoadSelfAsync();
            }

            if (_section.Pages.TotalPages > 0)
            {
              var newpage = await _section.Pages.GetFirstPageAsync();

              if (newpage != null)
              {
                this._page = newpage;
                _viewercontrol.ViewImage = await newpage.GetPageAsImageAsync(_annotationcontrol.Checked);
              }
            }
          }
          catch (Exception ex)
          {
            MessageBox.Show(ex.Message);
          }
        }
        else if (_viewercontrol != null && _page != null)
        {
          _viewercontrol.ViewImage = await _page.GetPageAsImageAsync(_annotationcontrol.Checked);
        }
      }
      catch (Exception ex)
      {
        MessageBox.Show(ex.Message);
      }
      finally
      {
        SetDoneLoading();
      }
    }

    /// <summary>
    /// This jumps back to the section's first page rather than one page back. The guard
    /// _currentpage &gt; 0 means it acts only when a later page is showing.
    /// </summary>
    private async void lblPrevPage_Click(object sender, EventArgs e)
    {
      SetPageLoading();
      try
      {
        if (_document != null && _section != null && _currentpage > 0 && _document != null && _document.Sections.Count > 0)
        {
          try
          {
            this._currentpage = 0;

            if (!_section.IsLoaded)
            {
              await _section.LoadSelfAsync();
            }

            if (_section.Pages.TotalPages > 0)
            {
              var newpage = await _section.Pages.GetFirstPageAsync();

              if (newpage != null)
              {
                this._page = newpage;
                _viewercontrol.ViewImage = await newpage.GetPageAsImageAsync(_annotationcontrol.Checked);
                // The text comes from the collection's own CurrentPage, not from _currentpage.
                this.tbPage.Text = string.Format(_tbf, _section.Pages.CurrentPage.ToString(), _section.Pages.TotalPages.ToString());
              }
            }
          }
          catch (Exception ex)
          {
            MessageBox.Show(ex.Message);
          }
        }
        else if (_viewercontrol != null && _page != null)
        {
          _viewercontrol.ViewImage = await _page.GetPageAsImageAsync(_annotationcontrol.Checked);
        }
      }
      catch (Exception ex)
      {
        MessageBox.Show(ex.Message);
      }
      finally
      {
        SetDoneLoading();
      }
    }

    /// <summary>
    /// GetNextPageAsync advances from the Pages collection's own position, not from _currentpage.
    /// The guard stops at the last page: with 5 pages, index 4 fails 4 &lt; 4.
    /// </summary>
    private async void lblNextPage_Click(object sender, EventArgs e)
    {
      SetPageLoading();
      try
      {
        if (_document != null && _section != null && _currentpage < _section.Pages.TotalPages - 1 && _document != null && _document.Sections.Count > 0)
        {
          try
          {
            if (!_section.IsLoaded)
            {
              await _section.LoadSelfAsync();
            }

            if (_section.Pages.TotalPages > 0)
            {
              var newpage = await _section.Pages.GetNextPageAsync();

              if (newpage != null)
              {
                this._page = newpage;
                _viewercontrol.ViewImage = await newpage.GetPageAsImageAsync(_annotationcontrol.Checked);
                this.tbPage.Text = string.Format(_tbf, _section.Pages.CurrentPage.ToString(), _section.Pages.TotalPages.ToString());
                // Resyncs the zero-based index from the collection's one-based CurrentPage, so
                // page 3 gives index 2.
                this._currentpage = _section.Pages.CurrentPage - 1;
              }
            }
          }
          catch (Exception ex)
          {
            MessageBox.Show(ex.Message);
          }
        }
        else if (_viewercontrol != null && _page != null)
        {
          _viewercontrol.ViewImage = await _page.GetPageAsImageAsync(_annotationcontrol.Checked);
        }
      }
      catch (Exception ex)
      {
        MessageBox.Show(ex.Message);
      }
      finally
      {
        SetDoneLoading();
      }
    }
  }
}
