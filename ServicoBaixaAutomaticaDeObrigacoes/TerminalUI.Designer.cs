namespace ServicoBaixaAutomaticaDeObrigacoes
{
    partial class TerminalUI
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TerminalUI));
            this.linhasLog = new System.Windows.Forms.ListBox();
            this.iconeNotificacao = new System.Windows.Forms.NotifyIcon(this.components);
            this.SuspendLayout();
            // 
            // linhasLog
            // 
            this.linhasLog.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.linhasLog.FormattingEnabled = true;
            this.linhasLog.ItemHeight = 16;
            this.linhasLog.Location = new System.Drawing.Point(3, 3);
            this.linhasLog.Margin = new System.Windows.Forms.Padding(4);
            this.linhasLog.Name = "linhasLog";
            this.linhasLog.Size = new System.Drawing.Size(1061, 532);
            this.linhasLog.TabIndex = 1;
            // 
            // iconeNotificacao
            // 
            this.iconeNotificacao.BalloonTipIcon = System.Windows.Forms.ToolTipIcon.Info;
            this.iconeNotificacao.Text = "notifyIcon2";
            this.iconeNotificacao.Visible = true;
            // 
            // TerminalUI
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1067, 538);
            this.Controls.Add(this.linhasLog);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "TerminalUI";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Monitorando Arquivos";
            this.Activated += new System.EventHandler(this.TerminalUI_Activated);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.TerminalUI_FormClosed);
            this.Load += new System.EventHandler(this.TerminalUI_Load);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.NotifyIcon iconeNotificacao;
        private System.Windows.Forms.ListBox linhasLog;
    }
}
