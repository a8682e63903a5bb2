/*
 * Backs a popup that lists email addresses and shows the sender address. The constructor looks up
 * the logged-in user's email for FromEmailLbl. A caller must set EmailList before calling
 * SetItemSource, which turns each address into an entry in EmailCollection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Storage;
using Newtonsoft.Json;
using BelraTro.Models;
using BelraTro.Services;
using static BelraTro.MainLib;
using static BelraTro.MainDefinitions;
using System.Collections.ObjectModel;
using File = System.IO.File;

namespace BelraTro.ViewModels;

public partial class EmailPopUpViewModel : BBaseViewModel
{
    public List<string> EmailList { get; set; }

    [ObservableProperty]
    ObservableCollection<EmailModel> emailCollection;

    [ObservableProperty]
    ObservableCollection<PhNoModel> phCollection;

    [ObservableProperty]
    string emailEntry;

    [ObservableProperty]
    string fromEmailLbl;

    [ObservableProperty]
    string phnoEntry;

    public EmailPopUpViewModel()
    {
        Console.WriteLine(EmailList);
        EmailCollection = new ObservableCollection<EmailModel>();
        phCollection = new ObservableCollection<PhNoModel>();

        var user = UsersDB.GetItemsFromIdOfField("UserName", Radius360XGlobal.GetLoginUserName()).FirstOrDefault();
        var senderName = user?.Email;

        // FromEmailLbl stays unset when no user matches or the user has no email.
        if (!string.IsNullOrEmpty(senderName))
        {
            FromEmailLbl = senderName;
        }
    }

    public void SetItemSource()
    {
        // Appends without clearing, so calling this twice duplicates every entry.
        foreach (var item in EmailList)
        {
            var emailm = new EmailModel();
            emailm.EmailId = item;

            // Turns off deletion for the address that exactly matches the user's default email;
            // the match is case-sensitive.
            if (Radius360XGlobal.UserDefaultEmailID == item)
            {
                emailm.IsDeleteEnable = false;
            }
            EmailCollection.Add(emailm);
        }
    }
}
