/*
 * Serves the event registration page and its JSON endpoints for a fixed set of session groups.
 * CheckRegistorCount reports seat counts, and Apply prefills the form from the signed-in member.
 * Register checks the chosen group against the same id list and requires both a cookie member and
 * a database profile. It then checks the registration window and capacity, validates the posted
 * fields against the group's XML definition, rejects a repeat e-mail or mobile in that group,
 * stores the record and may mail a confirmation.
 */
using EventRegister1.Service;
using EventRegister1.Models;
using RegisterModel;
using RegisterService;
using RegisterService.Helper;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Xml.Linq;

using RegisterService.Form.Validate;
using Elmah;

namespace EventRegister1.Controllers
{
    public class HomeController : Controller
    {
        /// <summary>
        /// The only session group ids this controller serves: CheckRegistorCount reports exactly
        /// these, and Register rejects any other id.
        /// </summary>
        int[] groupIds = new int[] { 110, 111, 112, 113, 114, 115 };

        public ActionResult Index()
        {
            return View();
        }

        [HttpPost]
        public ActionResult CheckRegistorCount()
        {
            RegService regservice = new RegService();
            List<SessionStatusData> sessionStatusDatas = new List<SessionStatusData>();
            // One group lookup per id, in array order. IsFull compares the two counts for
            // equality, so 50 registered with a limit of 50 gives true.
            groupIds.ToList().ForEach(o =>
            {
                var sg = regservice.GetSessionGroup(o);
                sessionStatusDatas.Add(new SessionStatusData()
                {
                    SessionId = sg.GroupID,
                    IsFull = sg.Limit == sg.CurrentRegister,
                    Limit = sg.Limit,
                    CurrentRegister= sg.CurrentRegister
                });
            });
            return Json(sessionStatusDatas);
        }

        public ActionResult Apply()
        {
            var member = MemberHelper.GetMember();
            // IsLogin stays false unless both the cookie member and its profile row are found, and
            // the other ViewBag values are set only in that case.
            ViewBag.IsLogin = false;
            if (member != null)
            {
                MemberService memberService = new MemberService();
                var memberProfile = memberService.GetMember(member.MemberID);
                if (memberProfile != null)
                {
                    ViewBag.IsLogin = true;
                    // The display name falls back to NickName when UserName is null or empty.
                    ViewBag.Name = string.IsNullOrEmpty(member.UserName) ? member.NickName : member.UserName;
                    ViewBag.EMail = member.Email;
                    ViewBag.HomePhone = memberProfile.HomePhone;
                    ViewBag.MobilePhone = memberProfile.MobilePhone;
                    ViewBag.Address = memberProfile.Address;

                }
            }

            return View();
        }

        public ActionResult Logout()
        {
            MemberHelper.Logout();
            // Once the cookie is cleared, the user is sent back to the Apply action.
            return RedirectToAction("Apply");
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Register(FormCollection collection)
        {
            PostResult postResult = new PostResult();
            RegService regservice = new RegService();
            // A missing rbListSession value converts to 0 and gets the select-a-session reply,
            // while non-numeric text makes Convert.ToInt32 throw.
            int sessionid = Convert.ToInt32(collection["rbListSession"]);
            if (sessionid == 0)
                return Json(new { status = false, message = "請選擇場次" });
            if (!groupIds.Any(o => o == sessionid))
                return Json(new { status = false, message = "場次錯誤" });

            // Login is checked only after the session id passes, and a member without a profile
            // row gets the same nologin reply.
            var member = MemberHelper.GetMember();
            if (member == null)
                return Json(new { status = false, message = "nologin" });
            MemberService memberService = new MemberService();
            var memberProfile = memberService.GetMember(member.MemberID);
            if (memberProfile == null)
                return Json(new { status = false, message = "nologin" });
            // Name, EMail and MobilePhone come from the account and are added to the posted
            // fields, so the validation and FillData below see them.
            collection.Add("Name", string.IsNullOrEmpty(member.UserName) ? member.NickName : member.UserName);
            collection.Add("EMail", member.Email);
            collection.Add("MobilePhone", memberProfile.MobilePhone);

            var sg = regservice.GetSessionGroup(sessionid);
            // The window checks run in order, so if both apply, the end-date message replaces the
            // start-date one; any set message skips everything below.
            if (sg.RegStartDate.HasValue)
            {
                if (DateTime.Now < sg.RegStartDate.Value)
                {
                    postResult.Message = "尚未開始報名";
                }
            }
            if (sg.RegEndDate.HasValue)
            {
                if (DateTime.Now > sg.RegEndDate.Value)
                {
                    postResult.Message = "報名已截止";
                }
            }
            if (string.IsNullOrEmpty(postResult.Message))
            {
                // Capacity is checked only when a limit is set. For example, a limit of 50 with 50
                // registered is full.
                if (sg.Limit.HasValue && sg.CurrentRegister.Value >= sg.Limit.Value)
                    postResult.Message = "已額滿";
                else
                {
                    // The group's own field definition is used first, and the parent session's
                    // definition is used when the group's is null or empty.
                    XElement fields = XElement.Parse(
                        string.IsNullOrEmpty(sg.Fields) ? sg.Session.Fields : sg.Fields);
                    ValidateResult validateResult = FormHelper.FieldsValidate(fields, collection);
                    if (validateResult.IsPass)
                    {
                        Register register = new Register();
                        register.GroupID = sessionid;
                        register.CreateDate = DateTime.Now;
                        register.IP = Request.UserHostAddress;
                        register.Fields = FormHelper.FillData(fields, collection).ToString();
                        register.MemberID = member.MemberID;

                        // The duplicate check is scoped to this session group, and a match on
                        // either the e-mail or the mobile blocks the insert.
                        if (regservice.IsSessionGroupEMailExist(register.EMail, sessionid) || regservice.IsSessionGroupMobileExist(register.Mobile, sessionid))
                        {
                            postResult.Message = "您已報名過本活動，謝謝您的支持。";
                        }
                        else
                        {
                            regservice.AddRegister(register);
                            postResult.Message = register.RegNO;
                            // RegID and RegNO are read only after AddRegister, and the reloaded
                            // record feeds the mail body.
                            var regNew = regservice.GetRegister(register.RegID);

                            // Mail goes out when either the group or its parent session has
                            // IsSendMail true; a null flag counts as false.
                            if ((sg.IsSendMail.HasValue && sg.IsSendMail.Value) || (sg.Session.IsSendMail.HasValue && sg.Session.IsSendMail.Value))
                            {
                                //經驗, 此mail發送不成功也要讓他發表單感謝信.                              
                                try
                                {
                                    MailHelper.SendMail(MailHelper.GenMailContent(regNew), ConfigurationManager.AppSettings["MailHost"], ConfigurationManager.AppSettings["MailFrom"], register.EMail);
                                }
                                catch (Exception e)
                                {
                                    // A mail failure is written to the error log, and the
                                    // successful result below is still returned.
                                    ErrorLog.GetDefault(HttpContext.ApplicationInstance.Context).Log(new Error(e));
                                }
                            }

                            postResult.Status = true;

                            postResult.Message = register.RegNO; //統一報名號碼
                        }

                    }
                    else
                    {
                        // Validation errors are joined with carriage returns into one message, and
                        // Status stays false.
                        postResult.Message = string.Join("\r", validateResult.Errors);
                    }
                }
            }

            // Every path after the early returns ends here, and Status is true only after a
            // successful insert.
            return Json(postResult);
        }
    }
}
