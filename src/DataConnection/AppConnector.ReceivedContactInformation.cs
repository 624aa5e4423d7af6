/*
 * Turns one received, dynamically typed contact record into a ContactInformation model for a
 * person. The record arrives as an ExpandoObject, and its short property names (fN, ad, ec1N and
 * so on) are mapped field by field onto the model. Every text field is passed through
 * HelperMethods.HideString along with a hash taken from the current congregation's ID. Dates
 * arrive as yyyyMMdd strings and become nullable DateTime values. When the record is not flagged
 * or cannot be read, the method returns null rather than a partial model, so callers must check
 * for null.
 */
using CsvHelper;
using CsvHelper.Configuration;
using Google.Apis.Auth.OAuth2;
using Google.Cloud.Firestore;
using Google.Cloud.Firestore.V1;
using Ionic.Zip;
using JW_Scheduler.Helpers;
using JW_Scheduler.Models;
using MicroMvvm;
using Newtonsoft.Json;
using System;
using System.Drawing;
using System.Dynamic;
using System.Globalization;
using System.Net.Mail;
using System.Windows;
using static JW_Scheduler.Helpers.HelperMethods;
using Google.Api.Gax;
using System.Security.Cryptography;
using Application = System.Windows.Application;
using Color = System.Windows.Media.Color;
using Microsoft.WindowsAPICodePack.Shell;
using System.Net.Http;
using Google.Protobuf;
using Newtonsoft.Json.Linq;
using Grpc.Core;
using Google.Rpc;
using Google.Api;
using FontAwesome6;
using ImageResizer;

namespace JW_Scheduler.DataConnection
{
    public partial class AppConnector : ObservableObject
    {
        /// <summary>
        /// personID is copied into the model unchanged. The object must carry every property read
        /// below, including three emergency-contact groups ec1 to ec3, each with CM, ID, O, N, A,
        /// P, M, E, R and No members; any missing member makes binding fail, and the catch turns
        /// that into null.
        /// </summary>
        private ContactInformation CreateReceivedContactInformation(int personID, ExpandoObject contactInformationObject)
        {
            // Viewing the same object as dynamic lets each short property name be read directly,
            // but a missing name only fails at run time, when the binder throws.
            dynamic contactInformation = contactInformationObject;
            // Any failure inside ends in the catch below and gives null: an absent property, a
            // value that cannot be cast to bool or int, a date string not in yyyyMMdd form, or a
            // null Congregation on JWSchedulerDataObject.
            try
            {
                // HasProperty runs first so a record without pChecked is rejected without an
                // exception. Because && short-circuits, the bool cast is only attempted when the
                // property exists, and a pChecked of false also yields null.
                if (HelperMethods.HasProperty(contactInformationObject, "pChecked") && (bool)contactInformation.pChecked)
                {
                    // Every text field gets the same second argument, the ComputeSha256Hash result
                    // of the congregation ID, so the stored values depend on which congregation is
                    // loaded. For the two dates, an empty string maps to null, and eight digits
                    // (year, then month, then day) parse exactly. A null date string is not equal
                    // to "", so it reaches ParseExact, which throws.
                    return new ContactInformation()
                    {
                        PersonID = personID,
                        FirstName = HelperMethods.HideString(contactInformation.fN, JWSchedulerDataObject.Congregation.ID.ComputeSha256Hash()),
                        MiddleName = HelperMethods.HideString(contactInformation.mN, JWSchedulerDataObject.Congregation.ID.ComputeSha256Hash()),
                        LastName = HelperMethods.HideString(contactInformation.lN, JWSchedulerDataObject.Congregation.ID.ComputeSha256Hash()),
                        Address = HelperMethods.HideString(contactInformation.ad, JWSchedulerDataObject.Congregation.ID.ComputeSha256Hash()),
                        PhoneHome = HelperMethods.HideString(contactInformation.pH, JWSchedulerDataObject.Congregation.ID.ComputeSha256Hash()),
                        PhoneMobile = HelperMethods.HideString(contactInformation.pM, JWSchedulerDataObject.Congregation.ID.ComputeSha256Hash()),
                        PhoneWork = HelperMethods.HideString(contactInformation.pW, JWSchedulerDataObject.Congregation.ID.ComputeSha256Hash()),
                        Email = HelperMethods.HideString(contactInformation.em, JWSchedulerDataObject.Congregation.ID.ComputeSha256Hash()),
                        DateOfBaptism = contactInformation.dOBa != "" ? DateTime.ParseExact(contactInformation.dOBa, "yyyyMMdd", CultureInfo.InvariantCulture) : null as DateTime?,
                        DateOfBirth = contactInformation.dOB != "" ?  DateTime.ParseExact(contactInformation.dOB, "yyyyMMdd", CultureInfo.InvariantCulture) : null as DateTime?,
                        EC1CongregationPerson = (bool)contactInformation.ec1CM,
                        EC1PersonID = (int)contactInformation.ec1ID,
                        EC1Order = (int)contactInformation.ec1O,
                        EC1Name = HelperMethods.HideString(contactInformation.ec1N, JWSchedulerDataObject.Congregation.ID.ComputeSha256Hash()),
                        EC1Address = HelperMethods.HideString(contactInformation.ec1A, JWSchedulerDataObject.Congregation.ID.ComputeSha256Hash()),
                        EC1Phone = HelperMethods.HideString(contactInformation.ec1P, JWSchedulerDataObject.Congregation.ID.ComputeSha256Hash()),
                        EC1Mobile = HelperMethods.HideString(contactInformation.ec1M, JWSchedulerDataObject.Congregation.ID.ComputeSha256Hash()),
                        EC1Email = HelperMethods.HideString(contactInformation.ec1E, JWSchedulerDataObject.Congregation.ID.ComputeSha256Hash()),
                        EC1Relationship = HelperMethods.HideString(contactInformation.ec1R, JWSchedulerDataObject.Congregation.ID.ComputeSha256Hash()),
                        EC1Notes = HelperMethods.HideString(contactInformation.ec1No, JWSchedulerDataObject.Congregation.ID.ComputeSha256Hash()),
                        EC2CongregationPerson = (bool)contactInformation.ec2CM,
                        EC2PersonID = (int)contactInformation.ec2ID,
                        EC2Order = (int)contactInformation.ec2O,
                        EC2Name = HelperMethods.HideString(contactInformation.ec2N, JWSchedulerDataObject.Congregation.ID.ComputeSha256Hash()),
                        EC2Address = HelperMethods.HideString(contactInformation.ec2A, JWSchedulerDataObject.Congregation.ID.ComputeSha256Hash()),
                        EC2Phone = HelperMethods.HideString(contactInformation.ec2P, JWSchedulerDataObject.Congregation.ID.ComputeSha256Hash()),
                        EC2Mobile = HelperMethods.HideString(contactInformation.ec2M, JWSchedulerDataObject.Congregation.ID.ComputeSha256Hash()),
                        EC2Email = HelperMethods.HideString(contactInformation.ec2E, JWSchedulerDataObject.Congregation.ID.ComputeSha256Hash()),
                        EC2Relationship = HelperMethods.HideString(contactInformation.ec2R, JWSchedulerDataObject.Congregation.ID.ComputeSha256Hash()),
                        EC2Notes = HelperMethods.HideString(contactInformation.ec2No, JWSchedulerDataObject.Congregation.ID.ComputeSha256Hash()),
                        EC3CongregationPerson = (bool)contactInformation.ec3CM,
                        EC3PersonID = (int)contactInformation.ec3ID,
                        EC3Order = (int)contactInformation.ec3O,
                        EC3Name = HelperMethods.HideString(contactInformation.ec3N, JWSchedulerDataObject.Congregation.ID.ComputeSha256Hash()),
                        EC3Address = HelperMethods.HideString(contactInformation.ec3A, JWSchedulerDataObject.Congregation.ID.ComputeSha256Hash()),
                        EC3Phone = HelperMethods.HideString(contactInformation.ec3P, JWSchedulerDataObject.Congregation.ID.ComputeSha256Hash()),
                        EC3Mobile = HelperMethods.HideString(contactInformation.ec3M, JWSchedulerDataObject.Congregation.ID.ComputeSha256Hash()),
                        EC3Email = HelperMethods.HideString(contactInformation.ec3E, JWSchedulerDataObject.Congregation.ID.ComputeSha256Hash()),
                        EC3Relationship = HelperMethods.HideString(contactInformation.ec3R, JWSchedulerDataObject.Congregation.ID.ComputeSha256Hash()),
                        EC3Notes = HelperMethods.HideString(contactInformation.ec3No, JWSchedulerDataObject.Congregation.ID.ComputeSha256Hash()),
                    };
                }
                else
                {
                    // An unchecked record returns the same null as an unreadable one, so callers
                    // cannot tell the two apart from the result.
                    return null;
                }
            }
            catch
            {
                // Swallowing the exception keeps one malformed record from aborting the caller,
                // and no detail of the failure is kept.
                return null;
            }
        }
    }
}
