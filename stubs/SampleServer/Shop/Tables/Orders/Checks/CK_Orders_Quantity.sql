ALTER TABLE [dbo].[Orders] WITH CHECK ADD CONSTRAINT [CK_Orders_Quantity] CHECK (([Quantity]>(0)))
GO
