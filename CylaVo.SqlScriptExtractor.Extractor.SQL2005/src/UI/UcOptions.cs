/*
 * A Windows Forms panel of checkboxes, one for each kind of database object, plus an "Extract all
 * system objects" option. Every box starts checked except that one, and Roles, Schema and Users
 * sit inside a Security group box.
 */
using System.Windows.Forms;

namespace CylaVo.SqlScriptExtractor.Extractor.SQL2005.UI
{
    public class UcOptions : UserControl
    {
        public UcOptions()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The component container is disposed only on explicit disposal, never from a finalizer;
        /// the base class then releases the child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout is suspended while the boxes are placed and resumed once at the end. Aggregates
        /// and Roles both have TabIndex 0 because Roles lives in the group box, which keeps its own
        /// tab order.
        /// </summary>
        private void InitializeComponent()
        {
            this._chkTables = new System.Windows.Forms.CheckBox();
            this._chkViews = new System.Windows.Forms.CheckBox();
            this._chkFunctions = new System.Windows.Forms.CheckBox();
            this._chkChecks = new System.Windows.Forms.CheckBox();
            this._chkForeignKeys = new System.Windows.Forms.CheckBox();
            this._chkIndexes = new System.Windows.Forms.CheckBox();
            this._chkTriggers = new System.Windows.Forms.CheckBox();
            this._chkStoredProcedures = new System.Windows.Forms.CheckBox();
            this._chkExtractAllSysObjects = new System.Windows.Forms.CheckBox();
            this._chkSchema = new System.Windows.Forms.CheckBox();
            this._chkRules = new System.Windows.Forms.CheckBox();
            this._chkRoles = new System.Windows.Forms.CheckBox();
            this._chkDefault = new System.Windows.Forms.CheckBox();
            this._chkDataTypes = new System.Windows.Forms.CheckBox();
            this._chkAggregates = new System.Windows.Forms.CheckBox();
            this._chkAssembliesSources = new System.Windows.Forms.CheckBox();
            this._chkAssemblies = new System.Windows.Forms.CheckBox();
            this._chkUsers = new System.Windows.Forms.CheckBox();
            this._chkTypes = new System.Windows.Forms.CheckBox();
            this._chkXmlSchemaCollections = new System.Windows.Forms.CheckBox();
            this._chkSynonyms = new System.Windows.Forms.CheckBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // _chkTables
            // 
            this._chkTables.AutoSize = true;
            this._chkTables.Checked = true;
            this._chkTables.CheckState = System.Windows.Forms.CheckState.Checked;
            this._chkTables.Location = new System.Drawing.Point(152, 72);
            this._chkTables.Name = "_chkTables";
            this._chkTables.Size = new System.Drawing.Size(58, 17);
            this._chkTables.TabIndex = 12;
            this._chkTables.Text = "Tables";
            this._chkTables.UseVisualStyleBackColor = true;
            // 
            // _chkViews
            // 
            this._chkViews.AutoSize = true;
            this._chkViews.Checked = true;
            this._chkViews.CheckState = System.Windows.Forms.CheckState.Checked;
            this._chkViews.Location = new System.Drawing.Point(152, 141);
            this._chkViews.Name = "_chkViews";
            this._chkViews.Size = new System.Drawing.Size(54, 17);
            this._chkViews.TabIndex = 15;
            this._chkViews.Text = "Views";
            this._chkViews.UseVisualStyleBackColor = true;
            // 
            // _chkFunctions
            // 
            this._chkFunctions.AutoSize = true;
            this._chkFunctions.Checked = true;
            this._chkFunctions.CheckState = System.Windows.Forms.CheckState.Checked;
            this._chkFunctions.Location = new System.Drawing.Point(3, 164);
            this._chkFunctions.Name = "_chkFunctions";
            this._chkFunctions.Size = new System.Drawing.Size(72, 17);
            this._chkFunctions.TabIndex = 7;
            this._chkFunctions.Text = "Functions";
            this._chkFunctions.UseVisualStyleBackColor = true;
            // 
            // _chkChecks
            // 
            this._chkChecks.AutoSize = true;
            this._chkChecks.Checked = true;
            this._chkChecks.CheckState = System.Windows.Forms.CheckState.Checked;
            this._chkChecks.Location = new System.Drawing.Point(3, 72);
            this._chkChecks.Name = "_chkChecks";
            this._chkChecks.Size = new System.Drawing.Size(62, 17);
            this._chkChecks.TabIndex = 3;
            this._chkChecks.Text = "Checks";
            this._chkChecks.UseVisualStyleBackColor = true;
            // 
            // _chkForeignKeys
            // 
            this._chkForeignKeys.AutoSize = true;
            this._chkForeignKeys.Checked = true;
            this._chkForeignKeys.CheckState = System.Windows.Forms.CheckState.Checked;
            this._chkForeignKeys.Location = new System.Drawing.Point(3, 141);
            this._chkForeignKeys.Name = "_chkForeignKeys";
            this._chkForeignKeys.Size = new System.Drawing.Size(84, 17);
            this._chkForeignKeys.TabIndex = 6;
            this._chkForeignKeys.Text = "ForeignKeys";
            this._chkForeignKeys.UseVisualStyleBackColor = true;
            // 
            // _chkIndexes
            // 
            this._chkIndexes.AutoSize = true;
            this._chkIndexes.Checked = true;
            this._chkIndexes.CheckState = System.Windows.Forms.CheckState.Checked;
            this._chkIndexes.Location = new System.Drawing.Point(3, 187);
            this._chkIndexes.Name = "_chkIndexes";
            this._chkIndexes.Size = new System.Drawing.Size(63, 17);
            this._chkIndexes.TabIndex = 8;
            this._chkIndexes.Text = "Indexes";
            this._chkIndexes.UseVisualStyleBackColor = true;
            // 
            // _chkTriggers
            // 
            this._chkTriggers.AutoSize = true;
            this._chkTriggers.Checked = true;
            this._chkTriggers.CheckState = System.Windows.Forms.CheckState.Checked;
            this._chkTriggers.Location = new System.Drawing.Point(152, 95);
            this._chkTriggers.Name = "_chkTriggers";
            this._chkTriggers.Size = new System.Drawing.Size(64, 17);
            this._chkTriggers.TabIndex = 13;
            this._chkTriggers.Text = "Triggers";
            this._chkTriggers.UseVisualStyleBackColor = true;
            // 
            // _chkStoredProcedures
            // 
            this._chkStoredProcedures.AutoSize = true;
            this._chkStoredProcedures.Checked = true;
            this._chkStoredProcedures.CheckState = System.Windows.Forms.CheckState.Checked;
            this._chkStoredProcedures.Location = new System.Drawing.Point(152, 26);
            this._chkStoredProcedures.Name = "_chkStoredProcedures";
            this._chkStoredProcedures.Size = new System.Drawing.Size(113, 17);
            this._chkStoredProcedures.TabIndex = 10;
            this._chkStoredProcedures.Text = "Stored procedures";
            this._chkStoredProcedures.UseVisualStyleBackColor = true;
            // 
            // _chkExtractAllSysObjects
            // 
            this._chkExtractAllSysObjects.AutoSize = true;
            this._chkExtractAllSysObjects.Location = new System.Drawing.Point(289, 97);
            this._chkExtractAllSysObjects.Name = "_chkExtractAllSysObjects";
            this._chkExtractAllSysObjects.Size = new System.Drawing.Size(144, 17);
            this._chkExtractAllSysObjects.TabIndex = 18;
            this._chkExtractAllSysObjects.Text = "Extract all system objects";
            this._chkExtractAllSysObjects.UseVisualStyleBackColor = true;
            // 
            // _chkSchema
            // 
            this._chkSchema.AutoSize = true;
            this._chkSchema.Checked = true;
            this._chkSchema.CheckState = System.Windows.Forms.CheckState.Checked;
            this._chkSchema.Location = new System.Drawing.Point(6, 42);
            this._chkSchema.Name = "_chkSchema";
            this._chkSchema.Size = new System.Drawing.Size(65, 17);
            this._chkSchema.TabIndex = 1;
            this._chkSchema.Text = "Schema";
            this._chkSchema.UseVisualStyleBackColor = true;
            // 
            // _chkRules
            // 
            this._chkRules.AutoSize = true;
            this._chkRules.Checked = true;
            this._chkRules.CheckState = System.Windows.Forms.CheckState.Checked;
            this._chkRules.Location = new System.Drawing.Point(152, 3);
            this._chkRules.Name = "_chkRules";
            this._chkRules.Size = new System.Drawing.Size(53, 17);
            this._chkRules.TabIndex = 9;
            this._chkRules.Text = "Rules";
            this._chkRules.UseVisualStyleBackColor = true;
            // 
            // _chkRoles
            // 
            this._chkRoles.AutoSize = true;
            this._chkRoles.Checked = true;
            this._chkRoles.CheckState = System.Windows.Forms.CheckState.Checked;
            this._chkRoles.Location = new System.Drawing.Point(6, 19);
            this._chkRoles.Name = "_chkRoles";
            this._chkRoles.Size = new System.Drawing.Size(53, 17);
            this._chkRoles.TabIndex = 0;
            this._chkRoles.Text = "Roles";
            this._chkRoles.UseVisualStyleBackColor = true;
            // 
            // _chkDefault
            // 
            this._chkDefault.AutoSize = true;
            this._chkDefault.Checked = true;
            this._chkDefault.CheckState = System.Windows.Forms.CheckState.Checked;
            this._chkDefault.Location = new System.Drawing.Point(3, 118);
            this._chkDefault.Name = "_chkDefault";
            this._chkDefault.Size = new System.Drawing.Size(65, 17);
            this._chkDefault.TabIndex = 5;
            this._chkDefault.Text = "Defaults";
            this._chkDefault.UseVisualStyleBackColor = true;
            // 
            // _chkDataTypes
            // 
            this._chkDataTypes.AutoSize = true;
            this._chkDataTypes.Checked = true;
            this._chkDataTypes.CheckState = System.Windows.Forms.CheckState.Checked;
            this._chkDataTypes.Location = new System.Drawing.Point(3, 95);
            this._chkDataTypes.Name = "_chkDataTypes";
            this._chkDataTypes.Size = new System.Drawing.Size(78, 17);
            this._chkDataTypes.TabIndex = 4;
            this._chkDataTypes.Text = "DataTypes";
            this._chkDataTypes.UseVisualStyleBackColor = true;
            // 
            // _chkAggregates
            // 
            this._chkAggregates.AutoSize = true;
            this._chkAggregates.Checked = true;
            this._chkAggregates.CheckState = System.Windows.Forms.CheckState.Checked;
            this._chkAggregates.Location = new System.Drawing.Point(3, 3);
            this._chkAggregates.Name = "_chkAggregates";
            this._chkAggregates.Size = new System.Drawing.Size(80, 17);
            this._chkAggregates.TabIndex = 0;
            this._chkAggregates.Text = "Aggregates";
            this._chkAggregates.UseVisualStyleBackColor = true;
            // 
            // _chkAssembliesSources
            // 
            this._chkAssembliesSources.AutoSize = true;
            this._chkAssembliesSources.Checked = true;
            this._chkAssembliesSources.CheckState = System.Windows.Forms.CheckState.Checked;
            this._chkAssembliesSources.Location = new System.Drawing.Point(3, 49);
            this._chkAssembliesSources.Name = "_chkAssembliesSources";
            this._chkAssembliesSources.Size = new System.Drawing.Size(118, 17);
            this._chkAssembliesSources.TabIndex = 2;
            this._chkAssembliesSources.Text = "Assemblies sources";
            this._chkAssembliesSources.UseVisualStyleBackColor = true;
            // 
            // _chkAssemblies
            // 
            this._chkAssemblies.AutoSize = true;
            this._chkAssemblies.Checked = true;
            this._chkAssemblies.CheckState = System.Windows.Forms.CheckState.Checked;
            this._chkAssemblies.Location = new System.Drawing.Point(3, 26);
            this._chkAssemblies.Name = "_chkAssemblies";
            this._chkAssemblies.Size = new System.Drawing.Size(78, 17);
            this._chkAssemblies.TabIndex = 1;
            this._chkAssemblies.Text = "Assemblies";
            this._chkAssemblies.UseVisualStyleBackColor = true;
            // 
            // _chkUsers
            // 
            this._chkUsers.AutoSize = true;
            this._chkUsers.Checked = true;
            this._chkUsers.CheckState = System.Windows.Forms.CheckState.Checked;
            this._chkUsers.Location = new System.Drawing.Point(6, 65);
            this._chkUsers.Name = "_chkUsers";
            this._chkUsers.Size = new System.Drawing.Size(53, 17);
            this._chkUsers.TabIndex = 2;
            this._chkUsers.Text = "Users";
            this._chkUsers.UseVisualStyleBackColor = true;
            // 
            // _chkTypes
            // 
            this._chkTypes.AutoSize = true;
            this._chkTypes.Checked = true;
            this._chkTypes.CheckState = System.Windows.Forms.CheckState.Checked;
            this._chkTypes.Location = new System.Drawing.Point(152, 118);
            this._chkTypes.Name = "_chkTypes";
            this._chkTypes.Size = new System.Drawing.Size(55, 17);
            this._chkTypes.TabIndex = 14;
            this._chkTypes.Text = "Types";
            this._chkTypes.UseVisualStyleBackColor = true;
            // 
            // _chkXmlSchemaCollections
            // 
            this._chkXmlSchemaCollections.AutoSize = true;
            this._chkXmlSchemaCollections.Checked = true;
            this._chkXmlSchemaCollections.CheckState = System.Windows.Forms.CheckState.Checked;
            this._chkXmlSchemaCollections.Location = new System.Drawing.Point(152, 164);
            this._chkXmlSchemaCollections.Name = "_chkXmlSchemaCollections";
            this._chkXmlSchemaCollections.Size = new System.Drawing.Size(133, 17);
            this._chkXmlSchemaCollections.TabIndex = 16;
            this._chkXmlSchemaCollections.Text = "XmlSchemaCollections";
            this._chkXmlSchemaCollections.UseVisualStyleBackColor = true;
            // 
            // _chkSynonyms
            // 
            this._chkSynonyms.AutoSize = true;
            this._chkSynonyms.Checked = true;
            this._chkSynonyms.CheckState = System.Windows.Forms.CheckState.Checked;
            this._chkSynonyms.Location = new System.Drawing.Point(152, 49);
            this._chkSynonyms.Name = "_chkSynonyms";
            this._chkSynonyms.Size = new System.Drawing.Size(74, 17);
            this._chkSynonyms.TabIndex = 11;
            this._chkSynonyms.Text = "Synonyms";
            this._chkSynonyms.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this._chkUsers);
            this.groupBox1.Controls.Add(this._chkRoles);
            this.groupBox1.Controls.Add(this._chkSchema);
            this.groupBox1.Location = new System.Drawing.Point(289, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(78, 88);
            this.groupBox1.TabIndex = 17;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Security";
            // 
            // UcOptions
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this._chkTypes);
            this.Controls.Add(this._chkXmlSchemaCollections);
            this.Controls.Add(this._chkSynonyms);
            this.Controls.Add(this._chkRules);
            this.Controls.Add(this._chkDefault);
            this.Controls.Add(this._chkDataTypes);
            this.Controls.Add(this._chkAggregates);
            this.Controls.Add(this._chkAssembliesSources);
            this.Controls.Add(this._chkAssemblies);
            this.Controls.Add(this._chkExtractAllSysObjects);
            this.Controls.Add(this._chkForeignKeys);
            this.Controls.Add(this._chkIndexes);
            this.Controls.Add(this._chkTriggers);
            this.Controls.Add(this._chkStoredProcedures);
            this.Controls.Add(this._chkChecks);
            this.Controls.Add(this._chkFunctions);
            this.Controls.Add(this._chkViews);
            this.Controls.Add(this._chkTables);
            this.Name = "UcOptions";
            this.Size = new System.Drawing.Size(435, 209);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }


        private System.ComponentModel.IContainer components;
        /// <summary>
        /// These fields are internal, so other classes in this assembly can read the checked
        /// states.
        /// </summary>
        internal CheckBox _chkTables;
        internal CheckBox _chkViews;
        internal CheckBox _chkFunctions;
        internal CheckBox _chkChecks;
        internal CheckBox _chkForeignKeys;
        internal CheckBox _chkIndexes;
        internal CheckBox _chkTriggers;
        internal CheckBox _chkStoredProcedures;
        internal CheckBox _chkExtractAllSysObjects;
        internal CheckBox _chkSchema;
        internal CheckBox _chkRules;
        internal CheckBox _chkRoles;
        internal CheckBox _chkDefault;
        internal CheckBox _chkDataTypes;
        internal CheckBox _chkAggregates;
        internal CheckBox _chkAssembliesSources;
        internal CheckBox _chkAssemblies;
        internal CheckBox _chkUsers;
        internal CheckBox _chkTypes;
        internal CheckBox _chkXmlSchemaCollections;
        internal CheckBox _chkSynonyms;
        private System.Windows.Forms.GroupBox groupBox1;
    }
}
