using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using JW_Scheduler.Models;
using JW_Scheduler.UI_Objects;
using Xunit;
using static JW_Scheduler.UI_Objects.Enums;

namespace JW_Scheduler.Tests.Core
{
    public class CoreTests
    {
        /// <summary>
        /// The shipped ProgramData\E\ProgramUI.xml reads into ProgramUI as FileReader.LoadProgramUI
        /// reads it (XmlSerializer): every text the code reads is there, and each list holds one
        /// text per value of the Enums list of the same name, so ProgramUI.X[(int)value] always
        /// finds its text.
        /// </summary>
        [Fact]
        public void ProgramUI_ShippedTextsCoverEveryMemberAndEnumValue()
        {
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ProgramData", "E", ProgramConstants.PROGRAM_UI_FILENAME);
            ProgramUI programUI;
            using (var reader = new StreamReader(path))
            {
                programUI = (ProgramUI)new XmlSerializer(typeof(ProgramUI)).Deserialize(reader);
            }

            foreach (PropertyInfo property in typeof(ProgramUI).GetProperties())
            {
                if (property.PropertyType == typeof(string))
                {
                    Assert.True(property.Name == nameof(ProgramUI.SPACECHAR) || !string.IsNullOrEmpty((string)property.GetValue(programUI)), property.Name);
                }
                else
                {
                    var list = (List<string>)property.GetValue(programUI);
                    Type enumType = typeof(Enums).GetNestedType(property.Name);
                    Assert.Equal(Enum.GetValues(enumType).Cast<int>().Max() + 1, list.Count);
                }
            }
        }

        /// <summary>
        /// The licence check stays in force: no key string is accepted, not even one whose payload
        /// is written in plain text.
        /// </summary>
        [Theory]
        [InlineData("JWSv5_abc")]
        [InlineData("JWSv3_20991231|FREE_TRIAL")]
        public void RegistrationKey_EveryKeyIsRefused(string keyString)
        {
            var key = new RegistrationKey(keyString, "unlock");
            Assert.Equal(RegistrationKeyTypes.Error, key.Type);
        }

        /// <summary>
        /// A literature item's category follows its category name; an unknown name is searchable.
        /// </summary>
        [Theory]
        [InlineData("Bibles", LiteratureCategories.Bibles)]
        [InlineData("Tracts", LiteratureCategories.Tracts)]
        [InlineData("Something else", LiteratureCategories.Searchable)]
        public void LiteratureItem_CategoryFollowsCategoryName(string categoryName, LiteratureCategories category)
        {
            var item = new LiteratureItem { CategoryName = categoryName };
            item.UpdateCategory();
            Assert.Equal((int)category, item.Category);
        }
    }
}
